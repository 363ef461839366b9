/*
 * Tracks play time and a few game flags for the penguin game and reports usage through
 * BHAnalyticsBinding. Start bumps a persisted run counter and logs device events. The pause and
 * quit hooks end or reopen the analytics session, and Update advances game time while
 * m_GameRunning is set. Update also watches the screen size; on any change ResizeScreen logs it
 * and rescales m_Background so that the world square from -4 to 4 on x and z fills the screen.
 * Other scripts call the powerup methods and bump public counters such as m_PenguinsSaved.
 */
using UnityEngine;
using System.Collections.Generic;
using BH.BHPlugins;

public class GameHandler : MonoBehaviour {
	public float m_GameScore = 0;
	/// <summary>
	/// Grows only while m_GameRunning is true; it is also the time stamp sent with powerup events.
	/// </summary>
	public float m_GameTime = 0;
	public float m_AppTime = 0;
	public bool m_GameRunning = false;
	public GameObject m_Background;

	public bool m_ZeroOutTokens = false;
	public bool m_ResetTokens = false;
	public bool m_ResetTutorial = false;

	/// <summary>
	/// Last screen size seen. Both start at 0, so any non-zero screen differs on the first Update
	/// and triggers ResizeScreen.
	/// </summary>
	float m_ScreenWidth;
	float m_ScreenHeight;

	int m_BaseTokens = 0;
	int m_PurchasedTokens = 0;

	public int m_PenguinsSaved = 0;

	string FLURRY_API = "YOUR_FLURRY_API_KEY";

	void Start() {
		Debug.Log( "SystemInfo.deviceModel  : " + SystemInfo.deviceModel );
		int runs = 0;
		if ( PlayerPrefs.HasKey( "Runs" ) == true ) {
			runs = PlayerPrefs.GetInt( "Runs" );
		}
		// The persisted run count is 1 on the first launch, when no Runs key exists, so
		// DeviceFirstRun is logged only then.
		runs++;
		PlayerPrefs.SetInt( "Runs", runs );
		if ( runs <= 1  ) {
			Dictionary<string, string> firstRunParams = new Dictionary<string, string>( );
			firstRunParams.Add( "device", SystemInfo.deviceModel );
			BHAnalyticsBinding.UserLogEvent("DeviceFirstRun", firstRunParams );
		}
		Dictionary<string, string> usageParams = new Dictionary<string, string>( );
		usageParams.Add( "device", SystemInfo.deviceModel );
		usageParams.Add( "executions", "" + runs );
		BHAnalyticsBinding.UserLogEvent("Device", usageParams );
		// These inspector toggles are cleared here, so m_ResetTutorial only takes effect when it
		// is set after Start, where Update handles it.
		m_ResetTutorial = false;
		m_ZeroOutTokens = false;
		m_ResetTokens = false;
	}


	void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // In Unity, when the user presses the HOME button, the game is paused. During this pause state, the app doesn't receive any update, so we can track session end here.
            BHAnalyticsBinding.EndSession();
        }
        else
        {
            // Resuming reopens the session with the stored key, pairing with the EndSession call
            // made on pause.
            BHAnalyticsBinding.init(FLURRY_API);
        }
    }
	
	public void OnApplicationQuit()
    {
        Debug.Log("OnApplicationQuit");
		Dictionary<string, string> timeParams = new Dictionary<string, string>( );
		// Time.time counts seconds since the app started, not m_GameTime.
		timeParams.Add( "time", "" + Time.time );
		BHAnalyticsBinding.UserLogEvent("PenguinPartyQuit", timeParams );
        BHAnalyticsBinding.EndSession();
    }

	void Update() {
		if (m_GameRunning == true)
		{
			m_GameTime = m_GameTime + Time.deltaTime;
		}
		if ( m_ScreenWidth != Screen.width || m_ScreenHeight != Screen.height ) {
			ResizeScreen( );
		}

		if (m_ResetTutorial == true)
		{
			// Deletes the persisted Tutorial key and clears the flag, so the reset acts on a
			// single frame.
			PlayerPrefs.DeleteKey( "Tutorial" );
			m_ResetTutorial = false;
		}
	}

	public void FreezePowerupUsed( ) {
		Dictionary<string, string> freezeParams = new Dictionary<string, string>( );
		freezeParams.Add( "time", "" + m_GameTime );
		BHAnalyticsBinding.UserLogEvent("FreezePowerup", freezeParams );
	}

	public void BoatPowerupUsed( ) {
		Dictionary<string, string> boatParams = new Dictionary<string, string>( );
		boatParams.Add( "time", "" + m_GameTime );
		BHAnalyticsBinding.UserLogEvent("BoatPowerup", boatParams );
	}



	void ResizeScreen( ) {
		print( "Screen size: Width: " + Screen.width + " Height: " + Screen.height );
		m_ScreenWidth = Screen.width;
		m_ScreenHeight = Screen.height;

		Dictionary<string, string> screenSizeParams = new Dictionary<string, string>( );
		screenSizeParams.Add( "width", "" + Screen.width );
		screenSizeParams.Add( "height", "" + Screen.height );
		BHAnalyticsBinding.UserLogEvent("ScreenSize", screenSizeParams );

		if ( m_Background != null ) {
			GameObject camera = GameObject.FindGameObjectWithTag( "MainCamera" );
			Camera c = camera.camera;
			// Projects two corners of an 8-unit square on the y=0 plane; their screen-space
			// distance is how many pixels that square covers.
			Vector3 a = new Vector3( -4, 0, -4 );
			Vector3 b = new Vector3( 4, 0, 4 );
			Vector3 aScreen = c.WorldToScreenPoint( a );
			Vector3 bScreen = c.WorldToScreenPoint( b );

			float scale_x = bScreen.x - aScreen.x;
			float scale_y = bScreen.y - aScreen.y;

			// Scale is screen pixels over covered pixels; for example, an 800 px wide screen
			// against a 400 px span gives an x scale of 2. The height ratio goes into z because
			// the square lies in the x-z plane.
			m_Background.transform.localScale = new Vector3( Screen.width / scale_x, 1, Screen.height / scale_y );
		}
	}
}
