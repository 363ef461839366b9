using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays this object's default animation once, m_Delay seconds after Start.
/// </summary>
public class AnimationWait : MonoBehaviour {
	
	public float m_Delay;
	
	// Use this for initialization
	void Start() {
		// WaitForSeconds uses scaled time, so a zero timeScale holds the animation back.
		StartCoroutine("PlayAnimation", m_Delay);
	}
	
	public IEnumerator PlayAnimation(float delay) {
		yield return new WaitForSeconds(delay);
		
		animation.Play();
	}
	
	// Update is called once per frame
	void Update() {
	
	}
}
