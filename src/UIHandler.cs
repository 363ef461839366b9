/*
 * Keeps at most one UI screen alive at a time. SwitchScreens destroys the current screen object
 * and instantiates the prefab at the requested index, and each Show method passes one UI_SCREENS
 * value. The enum values serve as list indices, so START_SCREEN is 0 and m_UIScreenPrefabs must be
 * ordered to match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIHandler : MonoBehaviour
{
	public enum UI_SCREENS
	{
		UNKNOWN = -1,
		START_SCREEN,
		STORE_SCREEN,
		LOAD_SCREEN,
		GAME_SCREEN,
		REPLAY_SCREEN,
		TUTORIAL_SCREEN,
		CREDITS_SCREEN,
		MORE_APPS_SCREEN,
	};

	public List<GameObject> m_UIScreenPrefabs;

	private GameObject m_Screen;
	/// <summary>
	/// Starting at UNKNOWN (-1) means the first switch, even to index 0, is never rejected as the
	/// current screen.
	/// </summary>
	private int m_CurrentScreen = (int)UI_SCREENS.UNKNOWN;

	void Start()
	{
		Resources.UnloadUnusedAssets();
		ShowStart();
	}

	public void SwitchScreens(int screen)
	{
		// Halt if we're the same or out of bounds.
		if (screen == m_CurrentScreen)
		{
			return;
		}

		// Out-of-range indices and empty prefab slots leave the current screen in place.
		if (screen < 0 || m_UIScreenPrefabs.Count <= screen)
		{
			return;
		}

		if (m_UIScreenPrefabs[screen] == null)
		{
			return;
		}
		
		// Remove the current screen, if there is one.
		if (m_Screen != null)
		{
			Destroy(m_Screen);
		}

		m_CurrentScreen = screen;

		// Spawn and attach the new screen
		m_Screen = (GameObject)Instantiate(m_UIScreenPrefabs[screen], Vector3.zero, m_UIScreenPrefabs[screen].transform.localRotation);
	}

	public void ShowStart()
	{
		SwitchScreens ((int)UI_SCREENS.START_SCREEN);
	}
	
	public void ShowStore()
	{
		SwitchScreens((int)UI_SCREENS.STORE_SCREEN);
	}

	public void ShowLevelSelection()
	{

	}
	
	public void ShowGameScreen()
	{
		SwitchScreens ((int)UI_SCREENS.GAME_SCREEN);
	}

	public void ShowReplay()
	{
		SwitchScreens((int)UI_SCREENS.REPLAY_SCREEN);
	}

	public void ShowTutorial() 
	{
		SwitchScreens((int)UI_SCREENS.TUTORIAL_SCREEN);
	}

	public void ShowCredits()
	{
		SwitchScreens((int)UI_SCREENS.CREDITS_SCREEN);
	}
	
	public void ShowMoreApps()
	{
		SwitchScreens((int)UI_SCREENS.MORE_APPS_SCREEN);
	}

	public void ShowLoadScreen()
	{
		SwitchScreens((int)UI_SCREENS.LOAD_SCREEN);
	}
}
