/*
 * Destroys its game object m_DelayTime seconds after Start, using a coroutine that waits before
 * calling Destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayDestroy : MonoBehaviour {
	
	public float m_DelayTime;

	// Use this for initialization
	void Start () {
		StartCoroutine("DestroyWithDelay");
	}
	
	public IEnumerator DestroyWithDelay() {
		yield return new WaitForSeconds(m_DelayTime);
	
		Destroy(gameObject);
	}
}
