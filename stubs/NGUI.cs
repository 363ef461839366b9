// Stand-in for the NGUI widgets that the game's scripts use (UILabel, UISprite, UITexture,
// UICheckbox, NGUITools): they hold what a player would see, and the start prints it.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public string spriteName = "";
}

public class UITexture : MonoBehaviour
{
	public Material material;
}

public class UICheckbox : MonoBehaviour
{
	public bool isChecked;
	public GameObject eventReceiver;
	public string functionName;

	// A click toggles the box and tells the receiver the new state.
	void OnClick()
	{
		isChecked = !isChecked;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) {
			eventReceiver.SendMessage(functionName, isChecked);
		}
	}
}

public static class NGUITools
{
	/// <summary>Volume of NGUI's own interface sounds.</summary>
	public static float soundVolume = 1;

	public static void SetActive(GameObject go, bool state)
	{
		if (go != null) { go.SetActive(state); }
	}

	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }
}
