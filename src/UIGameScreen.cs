/*
 * Runs the in-game screen. It starts spawning when created, turns mouse presses and drags over
 * penguins into click messages, and from time to time offers one of two powerup buttons. Pressing
 * a button runs a timed coroutine that halts spawning, freezes the score multiplier in its doubled
 * state and stops or poses every penguin through the spawner, then restores all of it.
 * m_PowerupPlaying is shared by the button handlers and CheckPowerUps, so a new powerup can't
 * start while one runs and the offer timer pauses during it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIGameScreen : MonoBehaviour
{
	public PenguinSpawner m_PenguinSpawner;
	public ScoreHandler m_ScoreHandler;
	public ParticleSystem m_StormClouds;
	public GameObject m_PowerupDeepFreezeButton;
	public tk2dAnimatedSprite m_PowerupDeepFreezeAnimation;
	public bool m_PowerupFreezeButtonVisible = false;
	public GameObject m_PowerupTourBoatButton;
	public tk2dAnimatedSprite m_PowerupTourBoatAnimation;
	public bool m_PowerupBoatButtonVisible = false;
	public float m_PowerupInterval = 6.0f;
	public GameObject m_Boat;
	public Material m_BoatMaterial;
	public Material m_BoatFlashMaterial;
	public GameObject m_StormAudio;
	public GameObject m_SnapshotAudio;
	public GameObject m_TeethChatterAudio;
	public AudioClip m_GameplaySong;
	public bool m_GameStarted = false;
	public GameObject m_BoatAudio;

	private float m_LastPowerupTime;
	private List<GameObject> m_SwipedPenguins = new List<GameObject>();
	private bool m_PowerupPlaying = false;
	private Camera m_Camera;
	private GameHandler m_GameHandler;

	void Start()
	{
		if (m_PowerupDeepFreezeButton != null)
		{
			NGUITools.SetActive(m_PowerupDeepFreezeButton, false);
		}

		if (m_PowerupTourBoatButton != null)
		{
			NGUITools.SetActive(m_PowerupTourBoatButton, false);
		}

		// The main camera is looked up once here, and Update does nothing while it is missing.
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		m_Camera = camera.camera;
		m_GameHandler = GameHelper.GetGameHandlerClass();

		PlayGameSong();
		GameStart();
	}

	void Update()
	{
		if (m_Camera == null)
		{
			print("Camera failure.");
			return;
		}

		// Check if we're swiping penguins
		if (Input.GetMouseButtonDown(0))
		{
			// Both the press frame and every held frame collect penguins under the pointer, so a
			// single drag can gather several.
			SwipePenguins(m_Camera, true);
		}
		if (Input.GetMouseButton(0))
		{
			SwipePenguins(m_Camera, false);
		}
		if (Input.GetMouseButtonUp(0))
		{
			TapPenguins();
		}
		else if (!Input.GetMouseButtonDown(0) && !Input.GetMouseButton(0) && m_SwipedPenguins.Count > 0)
		{
			TapPenguins();
		}

		CheckPowerUps(Time.deltaTime);
	}

	public void GameStart()
	{
		m_GameStarted = true;

		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.m_Spawning = true;
		}

		if (m_GameHandler != null)
		{
			m_GameHandler.m_GameRunning = true;
		}
	}
	
	void CheckPowerUps(float time)
	{
		if (!m_PowerupPlaying)
		{
			m_LastPowerupTime += time;
		}

		if (m_LastPowerupTime > m_PowerupInterval)
		{
			m_LastPowerupTime = 0;
			
			// Each elapsed interval has a half chance of offering nothing, then splits evenly
			// between the two powerups, so each is offered about a quarter of the time.
			if (Random.Range(0, 2) == 1)
			{
				return;
			}
			
			// Check what kind of powerup we're using
			if (Random.Range(0, 2) == 1)
			{
				// Deepfreeze
				if (m_PowerupDeepFreezeButton != null && !NGUITools.GetActive(m_PowerupDeepFreezeButton))
				{
					// A button that is already showing is left as it is, so that interval offers
					// nothing new.
					NGUITools.SetActive(m_PowerupDeepFreezeButton, true);
					
					if (m_PowerupDeepFreezeAnimation != null)
					{
						m_PowerupDeepFreezeAnimation.Play();
						m_PowerupFreezeButtonVisible = true;
					}
				}
			}
			else
			{
				// Tour boat
				if (m_PowerupTourBoatButton != null && !NGUITools.GetActive(m_PowerupTourBoatButton))
				{
					NGUITools.SetActive(m_PowerupTourBoatButton, true);
					
					if (m_PowerupTourBoatAnimation != null)
					{
						m_PowerupTourBoatAnimation.Play();
						m_PowerupBoatButtonVisible = true;
					}
				}
			}
		}
	}

	void SwipePenguins(Camera c, bool log)
	{
		Ray ray = c.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		
		bool rayhit = Physics.Raycast(ray, out hit, 1000);
		if (rayhit && hit.collider != null && hit.collider.gameObject != null)
		{
			if (hit.collider.gameObject.name == "Sprite" ||
			    hit.collider.gameObject.name == "PenguinRockHopper(Clone)" ||
			    hit.collider.gameObject.name == "PenguinMacaroni(Clone)")
			{
				GameObject go = hit.collider.gameObject;
				if (go != null)
				{
					// Only hits named Sprite need remapping, because the two clone names are
					// already the penguin root.
					if (hit.collider.gameObject.name == "Sprite")
					{
						// WalkSprite -> PenguinControl transform
						go = hit.collider.gameObject.transform.parent.gameObject.transform.parent.gameObject;
					}

					// The Contains check means a penguin held under the pointer for many frames is
					// clicked once, not once per frame.
					if (!m_SwipedPenguins.Contains(go))
					{
						m_SwipedPenguins.Add(go);
					}
				}
			}
		}
	}

	void TapPenguins()
	{
		foreach (GameObject go in m_SwipedPenguins)
		{
			// Entries destroyed since they were collected compare equal to null and are skipped.
			if (go != null)
			{
				go.SendMessage("OnPenguinClicked");
			}
		}
		
		// Clearing here ends the swipe, so the next press starts a fresh set.
		m_SwipedPenguins.Clear();
	}

	public void ButtonClickDeepFreeze()
	{
		if (!m_PowerupPlaying)
		{
			// StartCoroutine runs the coroutine up to its first wait at once, so m_PowerupPlaying
			// is already set when this call returns.
			StartCoroutine("DoDeepFreeze");

			// Deactivate the powerup button
			if (m_PowerupDeepFreezeButton != null)
			{
				NGUITools.SetActive(m_PowerupDeepFreezeButton, false);
				NGUITools.SetActive(m_PowerupTourBoatButton, false);
				m_PowerupFreezeButtonVisible = false;
				m_PowerupBoatButtonVisible = false;
			}

			if (m_GameHandler != null)
			{
				m_GameHandler.FreezePowerupUsed();
			}
		}
	}

	/// <summary>
	/// Timeline: at 0 s, OnPenguinClicked is broadcast to this object and its children and spawning
	/// stops. At 1 s the multiplier freezes, the penguins halt and the storm plays. At 3 s
	/// everything is restored and spawning resumes.
	/// </summary>
	public IEnumerator DoDeepFreeze()
	{
		m_PowerupPlaying = true;
		
		BroadcastMessage("OnPenguinClicked");
		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.m_Spawning = false;
		}

		yield return new WaitForSeconds(1f);
		
		if (m_ScoreHandler != null)
		{
			m_ScoreHandler.FreezeMultiplier(true);
		}

		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.FreezePenguins();
		}
		
		if (m_StormClouds != null)
		{
			m_StormClouds.Play();

			GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
			// The storm sounds are spawned at the camera's local position, and only when the cloud
			// system is assigned.
			Instantiate(m_StormAudio, camera.transform.localPosition, camera.transform.localRotation);
			Instantiate(m_TeethChatterAudio, camera.transform.localPosition, camera.transform.localRotation);
		}

		yield return new WaitForSeconds(2f);
		
		if (m_ScoreHandler != null)
		{
			m_ScoreHandler.FreezeMultiplier(false);
		}

		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.UnfreezePenguins();
		}

		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.m_Spawning = true;
		}
		
		m_PowerupPlaying = false;
	}

	public void ButtonClickTourBoat()
	{
		if (!m_PowerupPlaying)
		{
			StartCoroutine("DoTourBoat");

			// Deactivate the powerup button
			if (m_PowerupTourBoatButton != null)
			{
				NGUITools.SetActive(m_PowerupDeepFreezeButton, false);
				NGUITools.SetActive(m_PowerupTourBoatButton, false);
				m_PowerupFreezeButtonVisible = false;
				m_PowerupBoatButtonVisible = false;
			}

			if (m_GameHandler != null)
			{
				m_GameHandler.BoatPowerupUsed();
			}
		}
	}

	/// <summary>
	/// Timeline: at 0 s clicks are broadcast and spawning stops. At 1 s the boat animates, the
	/// multiplier freezes and the penguins pose facing right. Flashes follow at 2 s and 4 s, each
	/// lasting half a second. At 6 s everything is restored.
	/// </summary>
	public IEnumerator DoTourBoat()
	{
		m_PowerupPlaying = true;
		
		BroadcastMessage("OnPenguinClicked");
		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.m_Spawning = false;
		}
		
		yield return new WaitForSeconds(1f);

		if (m_BoatMaterial != null)
		{
			m_Boat.renderer.material = m_BoatMaterial;
		}

		// The camera found here is reused for both snapshot sounds later in the sequence.
		GameObject camera = GameObject.FindGameObjectWithTag("MainCamera");
		if (m_Boat != null)
		{
			m_Boat.animation.Play();

			Instantiate(m_BoatAudio, camera.transform.localPosition, camera.transform.localRotation);
		}
		
		if (m_ScoreHandler != null)
		{
			m_ScoreHandler.FreezeMultiplier(true);
		}
		
		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.PosePenguins();
		}

		yield return new WaitForSeconds(1f);

		if (m_SnapshotAudio != null)
		{
			Instantiate(m_SnapshotAudio, camera.transform.localPosition, camera.transform.localRotation);
		}

		if (m_BoatFlashMaterial != null)
		{
			m_Boat.renderer.material = m_BoatFlashMaterial;
		}

		yield return new WaitForSeconds(0.5f);

		if (m_BoatMaterial != null)
		{
			m_Boat.renderer.material = m_BoatMaterial;
		}

		yield return new WaitForSeconds(1.5f);

		if (m_SnapshotAudio != null)
		{
			Instantiate(m_SnapshotAudio, camera.transform.localPosition, camera.transform.localRotation);
		}
		
		if (m_BoatFlashMaterial != null)
		{
			m_Boat.renderer.material = m_BoatFlashMaterial;
		}

		yield return new WaitForSeconds(0.5f);
		
		if (m_BoatMaterial != null)
		{
			m_Boat.renderer.material = m_BoatMaterial;
		}

		yield return new WaitForSeconds(1.5f);
				
		if (m_ScoreHandler != null)
		{
			m_ScoreHandler.FreezeMultiplier(false);
		}
		
		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.UnfreezePenguins();
		}
		
		if (m_PenguinSpawner != null)
		{
			m_PenguinSpawner.m_Spawning = true;
		}
		
		m_PowerupPlaying = false;
	}
	
	private void PlayGameSong()
	{
		AudioHandler ah = GameHelper.GetAudioHandlerClass();

		if (ah != null) {

			// Replaces the playlist with the single gameplay clip before restarting playback.
			ah.m_Songs.Clear();
			ah.m_Songs.Add(m_GameplaySong);
			ah.StartSong();
		}
	}
}
