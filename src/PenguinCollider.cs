/*
 * Tracks whether this object overlaps an EdgeMacaroni-tagged trigger; PenguinControl reads
 * m_InsideEdge before letting an edge contact start a tip.
 */
using UnityEngine;

public class PenguinCollider : MonoBehaviour {

	public bool m_InsideEdge = false;


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter( Collider other ) {
		if (other == null)
			return;
		if (other.gameObject != null) {
			if( other.gameObject.CompareTag( "EdgeMacaroni" ) ) {
				m_InsideEdge = true;
			}
		}
	}

	void OnTriggerExit( Collider other ) {
		if (other == null)
			return;
		if (other.gameObject != null) {
			if( other.gameObject.CompareTag( "EdgeMacaroni" ) ) {
				// Any such exit clears the flag, even if another EdgeMacaroni trigger still
				// overlaps.
				m_InsideEdge = false;
			}
		} 
	}
}
