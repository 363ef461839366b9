using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// plays audio for an object and then destroys the object
public class AudioPlayer : MonoBehaviour {
	
	// the audio to play
	public AudioClip m_Clip;
	
	// save audio volume
	public float m_AudioVolume = 1f;
	
	// module fields
	private AudioHandler m_AudioHandler;
	
	/// <summary>
	/// When true, the object removes itself after the clip's length.
	/// </summary>
	public bool m_DestroyOnComplete = true;

	// Use this for initialization
	void Start () {
		// make sure an audioClip was set
		if (m_Clip == null)
		{
			// Without a clip nothing plays and the object is not scheduled for removal.
			return;
		}
		
		// get a reference to the audio handler script
		m_AudioHandler = GameHelper.GetAudioHandlerClass();
		
		// play the audio clip, if it's present
		m_AudioHandler.PlayEffectAudio(gameObject, m_Clip, m_AudioVolume);
		
		// kill the object once the audio is complete
		if (m_DestroyOnComplete) { StartCoroutine("DestroyObject", m_Clip.length); }
	}
	
	// destroy the audio holder object with a slight delay for the audio to complete
	public IEnumerator DestroyObject(float length)
	{
		// The clip length is in seconds at pitch 1, which PlayEffectAudio sets.
		yield return new WaitForSeconds(length);
		
		// destroy the object
		Destroy(gameObject);
	}
}
