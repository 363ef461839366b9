// Stand-in for the Android plug-in's alert dialog: showAlert prints the dialog with its two
// buttons, and the start's "alert BUTTON" answers it through EtceteraAndroidManager.
using System;
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>The buttons of the alert on screen, or null.</summary>
	public static string[] shownButtons;

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		shownButtons = new[] { positiveButton, negativeButton };
		Debug.Log("Alert \"" + title + "\": " + message + " [" + positiveButton + "] [" + negativeButton + "]");
	}
}

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	/// <summary>A button of the shown alert was pressed: the alert closes and the event is raised.</summary>
	public static bool alertButtonClicked(string buttonText)
	{
		if (EtceteraAndroid.shownButtons == null || Array.IndexOf(EtceteraAndroid.shownButtons, buttonText) < 0) {
			return false;
		}
		EtceteraAndroid.shownButtons = null;
		if (alertButtonClickedEvent != null) { alertButtonClickedEvent(buttonText); }
		return true;
	}

	internal static void Reset()
	{
		EtceteraAndroid.shownButtons = null;
		alertButtonClickedEvent = null;
	}
}
