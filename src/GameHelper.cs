/*
 * Static lookups that find scene objects by tag and fetch components from them. The component
 * getters return null when no tagged object exists; otherwise they return whatever GetComponent
 * finds on it. Every call searches the scene again.
 */
using UnityEngine;

public class GameHelper {
	public static GameObject GetGameHandlerObject() {
		return GameObject.FindGameObjectWithTag("GameHandler");
	}

	public static GameObject GetUIGameScreenObject() {
		// Uses the GameHandler tag, so GetUIGameScreenClass reads UIGameScreen from the same
		// object as the other handlers.
		return GameObject.FindGameObjectWithTag("GameHandler");
	}

	public static GameObject GetFacebookHandlerObject() {
		return GameObject.FindGameObjectWithTag("FacebookHandler");
	}
	
	public static GameObject GetStoreKitHandlerObject() {
		return GameObject.FindGameObjectWithTag("StoreKitHandler");
	}

	public static GameObject GetTwitterHandlerObject() {
		return GameObject.FindGameObjectWithTag("TwitterHandler");
	}

	public static UIHandler GetUIHandlerClass() {
		GameObject go = GetGameHandlerObject();
		if (go == null)
			return null;

		return go.GetComponent<UIHandler>();
	}

	public static UIGameScreen GetUIGameScreenClass() {
		GameObject go = GetUIGameScreenObject();
		if (go == null)
			return null;
		
		return go.GetComponent<UIGameScreen>();
	}
	
	public static AudioHandler GetAudioHandlerClass() {
		GameObject go = GetGameHandlerObject();
		if (go == null)
			return null;
		
		return go.GetComponent<AudioHandler>();
	}


	public static GameHandler GetGameHandlerClass() {
		GameObject go = GetGameHandlerObject();
		if (go == null)
			return null;
		
		return go.GetComponent<GameHandler>();
	}

	public static void PostOnFacebook( string post ) {
	}
}
