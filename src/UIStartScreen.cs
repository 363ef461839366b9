/*
 * Runs the main menu. Start syncs the sound checkboxes with AudioHandler, hides the more-apps
 * button when no more-apps version is stored, and destroys the store, ad and game-center objects.
 * While enabled, it listens for Android alert clicks so the Escape key's quit dialog can close the
 * application. Other buttons route through UIHandler or load the more-apps scene.
 */
using UnityEngine;
using BH.BHPlugins;

public class UIStartScreen : MonoBehaviour {

	public GameObject m_ButtonGameCenter;
	public GameObject m_ButtonExit;
	public GameObject m_OptionsSlider;
	public GameObject m_ButtonStore;
	public GameObject m_TokensDisplay;
	public GameObject m_ButtonMoreApps;
	public UICheckbox m_CheckboxEffects;
	public UICheckbox m_CheckboxMusic;
	
	public GameObject m_OptionsButton;
	
	public GameObject m_ITunesAd;
	
	private AudioHandler m_AudioHandler;
	
	private GameHandler m_GameHandler;

	private bool m_OptionsShown;
	
	// Use this for initialization
	void Start () {
	
		Initialize();
		
		// GetInt returns 0 for a missing key, so the button also hides when nothing has been
		// stored yet.
		if(PlayerPrefs.GetInt( "more_apps_version" ) == 0) {
			m_ButtonMoreApps.SetActive(false);
		}
		
		if(m_ButtonGameCenter != null)
		{
			Destroy(m_ButtonGameCenter);
		}
		
		m_GameHandler = GameHelper.GetGameHandlerClass( );

		if(m_ITunesAd != null)
		{
			
			Destroy(m_ITunesAd);
		}	
		if(m_ButtonStore != null)
		{
			Destroy( m_ButtonStore );
		}
	}

	#region AndroidExit
	
	void OnEnable() 
	{
		// This subscription is paired with its removal in OnDisable, so a disabled or destroyed
		// menu stops receiving alert clicks.
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}
	
	void OnDisable() 
	{
		// Remove all event handlers
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}

	void alertButtonClickedEvent( string buttonText )
	{
		// This matches the confirm label passed to showAlert in Update, and any other button, such
		// as Continue Playing, is ignored.
		if(buttonText == "Quit")
		{
			Application.Quit();
		}
	}
	#endregion
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown( KeyCode.Escape ))
		{
			EtceteraAndroid.showAlert("Exit Game","Are you sure you want to quit?","Quit","Continue Playing");
		}
	}
	
	public void Initialize()
	{
		
		m_AudioHandler = GameHelper.GetAudioHandlerClass( );
		if(m_AudioHandler == null)
		{
			return;
		}
		m_AudioHandler.GetPreferences(); // make sure audio changes are reflected in UI		
		
		if(m_CheckboxEffects != null)
		{
			// A checked box means muted. Effects count as muted below full volume and music below
			// 0.25, the same levels the click handlers set.
			m_CheckboxEffects.isChecked = m_AudioHandler.m_EffectVolume < 1.0f;
		}
		
		if(m_CheckboxMusic != null)
		{
			m_CheckboxMusic.isChecked = m_AudioHandler.m_SongVolume < 0.25f;
		}
		
	}
	
	public void StartGame( )
	{
		Debug.Log("Starting Game");
		BHAnalyticsBinding.UserLogEvent( "PenguinPartyStarted", false );

		UIHandler uiHandler = GameHelper.GetUIHandlerClass( );
	
		if(uiHandler != null)
		{
			uiHandler.ShowGameScreen( );
		}
	}
	
	public void ShowGameOptions( )
	{
		if(m_OptionsSlider == null)
		{
			return;
		}
		
		// m_OptionsShown tracks which animation ran last, so each press plays the opposite one.
		if(m_OptionsShown == true)
		{
			m_OptionsSlider.animation.Play( "OptionsDown" );
			m_OptionsShown = false;
		}
		else
		{
			m_OptionsSlider.animation.Play( "OptionsUp" );
			m_OptionsShown = true;
		}
	}

	public void ShowMoreApps () {
		ReallyShowMoreApps();
	}

	public void ReallyShowMoreApps () {
		Application.LoadLevel( "More Apps Scene" );
	}

	public void ShowCreditsButtonPressed( )
	{
		UIHandler uiHandler = GameHelper.GetUIHandlerClass( );
		
		if(uiHandler != null)
		{
			uiHandler.ShowCredits();
		}
	}
	
	public void CheckboxEffectsClicked( bool isChecked )
	{
		if(m_AudioHandler == null)
		{
			return;
		}
		
		// Checked mutes effects and unchecked restores 1.0, and VolumeChanged then applies it.
		if(isChecked)
		{
			m_AudioHandler.m_EffectVolume = 0.0f;
		}
		else
		{
			m_AudioHandler.m_EffectVolume = 1.0f;
		}
		m_AudioHandler.VolumeChanged();
	}
	
	public void CheckboxMusicClicked( bool isChecked )
	{
		if(m_AudioHandler == null)
		{
			return;
		}
		
		if(isChecked)
		{
			m_AudioHandler.m_SongVolume = 0.0f;
		}
		else
		{
			m_AudioHandler.m_SongVolume = 0.25f;
		}
		m_AudioHandler.VolumeChanged();
	}
	
	public void GameExit( )
	{
		Application.Quit( );
	}
}
