using UnityEngine;

/// <summary>
/// Static lookups by tag; each call searches the scene, and all of them return null when no object
/// carries the tag.
/// </summary>
public class GameHelper {
	public static GameObject GetGameHandlerObject() {
		GameObject go = GameObject.FindGameObjectWithTag("GameHandler");
		return go;
	}

	public static GameObject GetUIGameScreenObject() {
		// This looks up the same "GameHandler" tag, so UIGameScreen must sit on the handler
		// object.
		GameObject go = GameObject.FindGameObjectWithTag("GameHandler");
		return go;
	}

	public static GameObject GetFacebookHandlerObject() {
		GameObject go = GameObject.FindGameObjectWithTag("FacebookHandler");
		return go;
	}
	
	public static GameObject GetStoreKitHandlerObject() {
		GameObject go = GameObject.FindGameObjectWithTag("StoreKitHandler");
		return go;
	}

	public static GameObject GetTwitterHandlerObject() {
		GameObject go = GameObject.FindGameObjectWithTag("TwitterHandler");
		return go;
	}

	/// <summary>
	/// UIHandler, AudioHandler and GameHandler are all looked for as components of the tagged
	/// GameHandler object.
	/// </summary>
	public static UIHandler GetUIHandlerClass() {
		GameObject go = GetGameHandlerObject();
		if (go == null)
			return null;

		UIHandler uh = go.GetComponent<UIHandler>();

		return uh;
	}

	public static UIGameScreen GetUIGameScreenClass() {
		GameObject go = GetUIGameScreenObject();
		if (go == null)
			return null;
		
		UIGameScreen uh = go.GetComponent<UIGameScreen>();
		
		return uh;
	}
	
	public static AudioHandler GetAudioHandlerClass() {
		GameObject go = GetGameHandlerObject();
		if (go == null)
			return null;
		
		AudioHandler ah = go.GetComponent<AudioHandler>();
		
		return ah;
	}


	public static GameHandler GetGameHandlerClass() {
		GameObject go = GetGameHandlerObject();
		if (go == null)
			return null;
		
		GameHandler gh = go.GetComponent<GameHandler>();
		
		return gh;
	}

	public static void PostOnFacebook( string post ) {
	}
}
