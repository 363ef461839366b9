using UnityEngine;

// determines when an audio object is playing or not
// let's audio handler know when these events happen
public class AudioIsPlaying : MonoBehaviour {
	
	/// <summary>
	/// Name sent to AudioHandler; "MainCamera" makes the end of playback start a new song.
	/// </summary>
	public string m_AudioName;
	/// <summary>
	/// Remembers last frame's state so each start and each end is reported only once, not every
	/// frame.
	/// </summary>
	public bool m_AudioIsPlaying = false;
	
	private AudioHandler m_AudioHandler;

	// Use this for initialization
	void Start () {
		// get a reference to the audio handler script
		m_AudioHandler = GameHelper.GetAudioHandlerClass();
	}

	// Update is called once per frame
	void Update () {
		// update audio playing title state
		if (audio.isPlaying == true && m_AudioIsPlaying == false)
		{
			// notify of start
			m_AudioIsPlaying = true;
			AudioHandlerNotifyStart();
		}
		// update audio playing title state
		if (audio.isPlaying == false && m_AudioIsPlaying == true)
		{
			// notify of end
			m_AudioIsPlaying = false;
			AudioHandlerNotifyEnd();
		}
	}
	
	// send audio playing strated to audio handler
	void AudioHandlerNotifyStart()
	{
		if (m_AudioHandler != null)
		{
			m_AudioHandler.NotifyStart(gameObject, m_AudioName);
		}
	}
		
	// send audio playing complete to audio handler
	void AudioHandlerNotifyEnd()
	{
		if (m_AudioHandler != null)
		{
			m_AudioHandler.NotifyEnd(gameObject, m_AudioName);
		}
	}
}
