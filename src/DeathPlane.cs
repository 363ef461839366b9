using System.Linq;
using UnityEngine;

public class DeathPlane : MonoBehaviour {
	
	private GameObject m_ScoreManager;
	public GameObject m_ParentObject;
	
	public GameObject m_SplashPrefab = null;
	public GameObject m_SplashAudioPrefab = null;
	
	public PenguinSpawner m_PenguinSpawner = null;
	
	public float m_SplashElevation = 3f;
	
	// Use this for initialization
	void Start () {
		// get a reference to the score/game manager object
		m_ScoreManager = GameObject.Find("Scoreboard");
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Child parts with these names are ignored; only other objects entering cost a life.
		if (other.gameObject.name == "Sprite" ||
			other.gameObject.name == "CollisionTop" ||
			other.gameObject.name == "CollisionBottom" ||
			other.gameObject.name == "TriggerBounce")
		{
			return;
		}
		
		// move object up
		Vector3 splashPos = other.gameObject.transform.position;
		// The splash keeps the object's x and z but sits a fixed height above the plane.
		splashPos.y = transform.position.y + m_SplashElevation;
		
		// remove the penguin from the spawner's list
		if (m_PenguinSpawner != null) { m_PenguinSpawner.RemovePenguin(other.gameObject); }
		
		// destroy the penguin
		Destroy(other.gameObject);
		
		// create a splash of water
		if (m_SplashPrefab != null)
		{
			// where the penguin died
			GameObject instObj = (GameObject)Instantiate(m_SplashPrefab, splashPos, m_SplashPrefab.transform.localRotation);
			
			// create splash audio
			if (m_SplashAudioPrefab != null) { Instantiate(m_SplashAudioPrefab, splashPos, Quaternion.identity); }
			
			// set the splash parent object
			if (instObj != null && m_ParentObject != null)
			{
				// Parenting keeps the splash under the given object in the hierarchy.
				instObj.transform.parent = m_ParentObject.transform;
			}
		}
		else
		{
			print("DeathPlane.OnTriggerEnter: Splash Prefab missing.");	
		}
		
		if (m_ScoreManager != null)
		{
			// Each object that lands costs one life.
			m_ScoreManager.SendMessage("AddLife", -1);
		}
		else
		{
			print("DeathPlane.OnTriggerEnter: Score Manager missing.");
		}
	}
}
