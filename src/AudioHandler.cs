using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// handles all audio for the game
// background music and sound/special effects
public class AudioHandler : MonoBehaviour {
	
	// main camera for background audio
	public Camera 	 m_MainCamera = null;
	
	// saved settings for song and sound/effect volumes
	public float m_SongVolume;
	public float m_EffectVolume;
	
	// array for game songs
	public List<AudioClip> m_Songs;
	
	// keep track of the last song played
	private int m_LastSong;

	// Use this for initialization
	void Start () {
		GetPreferences();
		
		VolumeChanged();
		
		// start playing songs
		StartSong();
	}

	// Update is called once per frame
	void Update () {
	
	}

	// get settings from PlayerPrefs storage
	public void GetPreferences()
	{
		// Defaults used only when no value has been saved yet.
		m_SongVolume = 0.25f;
		m_EffectVolume = 1f;
		
		if (PlayerPrefs.HasKey("SongVolume"))
		{
			m_SongVolume = PlayerPrefs.GetFloat("SongVolume");
		}
		
		if (PlayerPrefs.HasKey("EffectVolume"))
		{
			m_EffectVolume = PlayerPrefs.GetFloat("EffectVolume");
		}
		
		// NGUI's own UI sounds follow the effect volume.
		NGUITools.soundVolume = m_EffectVolume;
		
		print("AudioHandler.GetPreferences completed.");	
	}
	
	// set the current setting to PlayerPrefs storage
	public void SetPreferences()
	{
		// Every volume change is written to PlayerPrefs, so the settings persist between sessions.
		PlayerPrefs.SetFloat("SongVolume", m_SongVolume);
		PlayerPrefs.SetFloat("EffectVolume", m_EffectVolume);
		NGUITools.soundVolume = m_EffectVolume;
	}

	// a change has occured to the song or effects volumes
	public void VolumeChanged()
	{	
		// set the music volume
		if (m_MainCamera != null)
		{
			// Background music plays from the main camera's AudioSource.
			m_MainCamera.audio.volume = m_SongVolume;
		}
		
		// notify of change for effects
		SetPreferences();
	}

	// plays a song
	public void PlaySongAudio(GameObject source, AudioClip clip)
	{
		// play audio
		if (source.audio == null) 
		{ 
			return;
		}
		
		source.audio.clip = clip;
		source.audio.volume = m_SongVolume;
		source.audio.Play();
	}
	
	// plays special effect audio
	public void PlayEffectAudio(GameObject source, AudioClip clip)
	{
		// play audio
		if (source.audio == null) 
		{ 
			return;
		}

		// Pitch goes back to 1 so the clip plays at normal speed whatever the source was set to
		// before.
		source.audio.pitch = 1f;
		source.audio.clip = clip;
		source.audio.volume = m_EffectVolume;
		source.audio.Play();
	}
	
	// plays special effect audio
	public void PlayEffectAudio(GameObject source, AudioClip clip, float level)
	{
		// play audio
		if (source.audio == null) 
		{ 
			return;
		}

		source.audio.pitch = 1f;
		source.audio.clip = clip;
		// The level scales the saved effect volume: effect 0.8 with level 0.5 plays at 0.4.
		source.audio.volume = m_EffectVolume * level;
		source.audio.Play();
	}
	
	// start playing songs
	public void StartSong()
	{
		if (m_MainCamera == null || m_Songs.Count <= 0)
		{
			print("AudioHandler.StartSong failed.  m_MainCamera: " + m_MainCamera + " m_Songs.Count: " + m_Songs.Count);
			return;
		}
		
		// get a random song
		int randomIndex = UnityEngine.Random.Range(0, m_Songs.Count);
		
		// Rerolls up to 100 times to avoid repeating the last song; with a single song no reroll
		// happens.
		int loopCount = 0;
		while (m_LastSong == randomIndex && loopCount < 100 && m_Songs.Count > 1)
		{
			randomIndex = UnityEngine.Random.Range(0, m_Songs.Count);
			loopCount++;
		}
				
		// play the song
		if (m_Songs[randomIndex] != null)
		{
			
			print("AudioHandler.StartSong success.  Playing song.");
			m_LastSong = randomIndex;
			PlaySongAudio(m_MainCamera.gameObject, m_Songs[randomIndex]);
		}
		else
		{
			print("AudioHandler.StartSong failed.  randomIndex: " + randomIndex);
			for (int i = 0; i < m_Songs.Count; i++)
			{
				print("AudioHandler.StartSong failed.  i: " + i + " m_Songs[i]: " +  m_Songs[i]);
			}
		}
	}
	
	// an audio object has JUST started playing
	public void NotifyStart(GameObject audioObj, string name)
	{
		print("AudioHandler.NotifyStart audioObj: " + audioObj.name + " name: " + name);
	}
	
	// an audio object has finished playing
	public void NotifyEnd(GameObject audioObj, string name)
	{
		print("AudioHandler.NotifyEnd audioObj: " + audioObj.name + " name: " + name);
		// Compares the name the AudioIsPlaying component reports, not the GameObject name; a song
		// ending on the source named MainCamera starts the next song.
		if (name == "MainCamera")
		{
			StartSong();
		}
	}
}
