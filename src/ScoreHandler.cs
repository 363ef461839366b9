/*
 * Tracks score, lives and a score multiplier for one round and mirrors them into the UI. Other
 * scripts push changes in through AddScore, the AddLife coroutine, AddMultiplier and
 * FreezeMultiplier. Update compares each value with its last-seen copy and only touches labels,
 * sprites and animations when one has changed. The multiplier rises by one for every
 * m_MultiplierDelay seconds without a lost life and drops back to a base of 1 when a life is lost.
 * Reaching zero lives ends the round, logs the cause and hands the score to the game handler
 * before the replay screen is shown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreHandler : MonoBehaviour
{
	public UIGameScreen m_GameScreen;
	public bool m_CanKillPenguins = true;
	public UILabel m_ScoreText;
	public GameObject m_MultiplierContainer;
	public UISprite m_MultiplierSprite;
	public float m_MultiplierDelay = 15f;
	public GameObject m_MultiplierAudio;
	public UISprite[] m_PenguinLifeSprites;
	public UISprite[] m_PenguinDeathSprites;
	public AudioClip m_MenuSong;
	public int m_PenguinTypeKilled; // 0 for rockhopper, 1 for macaroni.

	private float m_Score;
	private float m_LastScore;
	private int m_Lives = 5;
	private int m_LastLives = 5;
	public int m_Multiplier = 1;
	private int m_MultiplierBase = 1;
	private int m_MultiplierFreeze = 1;
	private int m_LastMultiplier = 1;
	private bool m_GameOver = false;
	private bool m_MultiplierFrozen = false;
	private float m_LastLifeLostTime = 0f;

	private GameObject m_Camera;

	private bool m_IsAnimatingOut = false;
	private Vector3 m_OriginalPosition;
	private Vector3 m_OriginalScale;
	private Quaternion m_OriginalRotation;

	void Start()
	{	
		m_OriginalPosition = m_MultiplierContainer.transform.localPosition;
		m_OriginalScale = m_MultiplierContainer.transform.localScale;
		m_OriginalRotation = m_MultiplierContainer.transform.localRotation;
		
		// Start expects at least five death sprites and hides the first five.
		for (int i = 0; i < 5; i++)
		{
			NGUITools.SetActive(m_PenguinDeathSprites[i].gameObject, false);
		}
		
		m_CanKillPenguins = true;
	}

	void Update()
    {
		if (m_GameScreen != null && !m_GameScreen.m_GameStarted) { // For if we're behind the replay screen.
			return;
		}

		// Check last lost life time
		m_LastLifeLostTime += Time.deltaTime;
		if (m_LastLifeLostTime > m_MultiplierDelay)
		{
			m_LastLifeLostTime = 0f;
			AddMultiplier(1);

			if (m_Camera == null)
			{
				m_Camera = GameObject.FindGameObjectWithTag("MainCamera");
			}

			// m_LastMultiplier still holds the value shown before this frame, so the sound plays
			// only if AddMultiplier(1) really raised it. At the cap of 15 it does not.
			if (m_MultiplierAudio != null && m_LastMultiplier != m_Multiplier)
			{
				Instantiate (m_MultiplierAudio, m_Camera.transform.localPosition, m_Camera.transform.localRotation);
			}
		}

		// Score label update
		if (m_LastScore != m_Score) {

			if (m_ScoreText != null) {
				int score = (int)Mathf.Round(m_Score);
				// A score of 12345.6 rounds to 12346 and shows as 12,346.
				m_ScoreText.text = score.ToString("#,##0");

				m_LastScore = m_Score;
			}
		}

		// Penguin death and such.
		if (m_LastLives != m_Lives)
		{
			m_LastLives = m_Lives;
			m_LastLifeLostTime = 0f;
			m_MultiplierBase = 1;
			// AddMultiplier(0) recomputes m_Multiplier from the reset base and keeps the doubled
			// value if a freeze is active.
			AddMultiplier(0);

			if (m_PenguinLifeSprites.Length > 4) {
				
				// Lives 4 maps to slot 0 and lives 0 maps to slot 4, swapping the matching life
				// sprite for a death sprite.
				int newPenguinLife = 4 - m_Lives;
				if (newPenguinLife >= 0 && newPenguinLife < 6)
				{
					NGUITools.SetActive(m_PenguinLifeSprites[newPenguinLife].gameObject, false);
					NGUITools.SetActive(m_PenguinDeathSprites[newPenguinLife].gameObject, true);
				}
			}
		}

		// Update the multiplier UI
		if (m_Multiplier != m_LastMultiplier && m_MultiplierSprite != null && !m_IsAnimatingOut) {

			// A drop plays the out animation first. While that plays, m_IsAnimatingOut blocks this
			// branch, and the restore step below resets the container and plays the in animation.
			if (m_LastMultiplier > m_Multiplier) {
				if (m_MultiplierContainer != null) {
					m_IsAnimatingOut = true;
					m_MultiplierContainer.animation.Play ("MultiplierOut");
				}
			} else {

				if (m_MultiplierContainer != null) {
					m_MultiplierContainer.animation.Play("MultiplierIn");
				}
			}

			m_LastMultiplier = m_Multiplier;
			
			// Single digits are zero-padded, so 7 gives x07 and 12 gives x12.
			m_MultiplierSprite.spriteName = "x" + (m_Multiplier < 10 ? "0" : string.Empty) + m_Multiplier;
		}

		if (m_IsAnimatingOut && !m_MultiplierContainer.animation.isPlaying) {
			m_IsAnimatingOut = false;

			m_MultiplierContainer.transform.localPosition = m_OriginalPosition;
			m_MultiplierContainer.transform.localScale = m_OriginalScale;
			m_MultiplierContainer.transform.localRotation = m_OriginalRotation;

			if (m_MultiplierContainer != null) {
				m_MultiplierContainer.animation.Play("MultiplierIn");
			}
		}
	}

	public void AddScore(float score)
	{
		if (m_GameOver) {
			return;
		}
		
		// While frozen, the score is doubled here on top of the already doubled multiplier. Base 3
		// frozen gives a multiplier of 6, so adding 0.5 adds 0.5 × 6 × 2 = 6.
		m_Score += score * m_Multiplier * (m_MultiplierFrozen ? 2 : 1);
	}

	/// <summary>
	/// As an iterator, this runs only when started as a coroutine. Negative amounts are ignored
	/// while m_CanKillPenguins is false.
	/// </summary>
	public IEnumerator AddLife(int lives)
	{
		if (m_GameOver) {
			yield break;
		}
		if (lives < 0 && !m_CanKillPenguins)
		{
			yield break;
		}

		m_Lives += lives;

		if (m_Lives <= 0)
		{
			// This is set before the wait, so AddScore and AddLife calls made during the game-over
			// sequence are ignored.
			m_GameOver = true;

			yield return new WaitForSeconds(0.1f);

			GameHandler gh = GameHelper.GetGameHandlerClass();

			if (m_PenguinTypeKilled == 0)
			{
				Dictionary<string, string> args = new Dictionary<string, string>();
				args.Add ("cause", "RockHopper");
				BH.BHPlugins.BHAnalyticsBinding.UserLogEvent ("GameLost", args);
			}
			else {
				
				Dictionary<string, string> args = new Dictionary<string, string>();
				args.Add ("cause", "Macaroni");
				BH.BHPlugins.BHAnalyticsBinding.UserLogEvent ("GameLost", args);
			}

			gh.m_GameScore = m_Score;
			gh.m_GameRunning = false;
			
			PlayMenuSong();

			UIHandler uic = GameHelper.GetUIHandlerClass();
			uic.ShowReplay();
		}
	}

	public void FreezeMultiplier(bool onoff)
	{
		m_MultiplierFrozen = onoff;

		m_MultiplierFreeze = m_MultiplierBase;
		if (m_MultiplierFrozen) {

			// The frozen multiplier is twice the base, capped at 15, so base 9 gives 18, which
			// becomes 15.
			m_MultiplierFreeze = m_MultiplierBase * 2;
			if (m_MultiplierFreeze > 15) {
				m_MultiplierFreeze = 15;
			}
		}

		m_Multiplier = m_MultiplierFreeze;
	}

	public void AddMultiplier(int bonus)
	{
		// The base only moves when the result stays below 16, so it tops out at 15, and it is
		// floored at 1 just below.
		if (m_MultiplierBase + bonus < 16) {
			m_MultiplierBase += bonus;
		}

		if (m_MultiplierBase < 1) {
			m_MultiplierBase = 1;
		}

		if (m_MultiplierFrozen) {
			FreezeMultiplier(true);
			m_Multiplier = m_MultiplierFreeze;
		} else {
			m_Multiplier = m_MultiplierBase;
		}

		if (m_Multiplier > 15) {
			m_Multiplier = 15;
		}
	}

	void PlayMenuSong()
	{
		AudioHandler ah = GameHelper.GetAudioHandlerClass();

		if (ah != null) {

			// Replaces the audio handler's playlist with the single menu clip before restarting
			// playback.
			ah.m_Songs.Clear();
			ah.m_Songs.Add(m_MenuSong);
			ah.StartSong();
		}
	}
}
