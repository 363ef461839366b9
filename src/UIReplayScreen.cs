/*
 * Drives the end-of-round screen, and Start runs its steps in a fixed order. ShowFinalScore
 * displays the score, logs it and adds the round's time to a stored total. MakeHighScoreList
 * merges the score into a top-ten table kept in the PlayerPrefs keys HighScore0 to HighScore9 and
 * records the best. CheckNewHighScore then compares the score against that best to switch the
 * celebration objects. Buttons route back through UIHandler.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BH.BHPlugins;

[System.Serializable]
public class HighScoreEntry
{
	public UILabel m_ScoreIndex;
	public UILabel m_ScoreValue;
}

public class UIReplayScreen : MonoBehaviour
{
	// vars to setup before game play
	public UILabel m_FinalScoreLabel;
	public UILabel m_BestScoreLabel;
	public GameObject m_NewHighScore;
	public GameObject m_NewHighScoreParticle;
	public GameObject m_NewHighScoreBurstParticle;
	public GameObject m_NewHighScoreTagParticle;
	public GameObject m_FacebookContainer;
	public GameObject m_TwitterContainer;
	public GameObject m_FacebookJiggle;
	public GameObject m_TwitterJiggle;
	public GameObject m_ReplayButton;
	public GameObject m_RestartButton;
	public GameObject m_MenuButton;
	public GameObject m_ITunesAd;


	// vars to debug
	public bool		m_ClearHighScores;
	
	public GameObject m_CheerPrefab;
	
	private int		m_BestScore;
	
	// Use this for initialization
	void Start( )
	{
		m_ReplayButton.SetActive(false);
		// The replay button stays hidden for the first two seconds, and the coroutine enables it
		// again.
		StartCoroutine(ShowReplayButton());
	
		ShowFinalScore( );
		MakeHighScoreList( );
		CheckNewHighScore( );
		
		// Start runs before the first Update, so clearing the flag here means a value ticked in
		// the inspector before play does not wipe the table.
		m_ClearHighScores = false;
		
		if(m_FacebookContainer != null)
		{
			Destroy(m_FacebookContainer);
		}
		
		if(m_TwitterContainer != null)
		{
			Destroy(m_TwitterContainer);
		}
		
		if(m_RestartButton != null)
		{
			Destroy(m_RestartButton);
		}
		
		if(m_ITunesAd != null)
		{
			Destroy(m_ITunesAd);
		}
	}
	
	// Update is called once per frame
	void Update( )
	{
		if( m_ClearHighScores == true )
		{
			// Ticking m_ClearHighScores while running wipes and rebuilds the table once. The flag
			// is reset first so it fires a single time.
			m_ClearHighScores = false;
			ClearHighScoreList( );
		}
	}
	
	public IEnumerator ShowReplayButton()
	{
		yield return new WaitForSeconds(2.0f);
		m_ReplayButton.SetActive( true );
	}

	public void ReplayButtonPressed()
	{
		UIHandler uiHandler = GameHelper.GetUIHandlerClass( );

		// Until the tutorial screen stores the Tutorial key after its last page, replaying goes
		// through the tutorial instead of straight into a game.
		if(!PlayerPrefs.HasKey( "Tutorial" ))
		{
			uiHandler.ShowTutorial();
			return;
		}
		uiHandler.ShowGameScreen( );
	}
	
	public void MenuButtonPressed()
	{
		UIHandler uiHandler = GameHelper.GetUIHandlerClass( );
		if(uiHandler != null)
		{
			uiHandler.ShowStart();
		}
	}
	
	void ShowFinalScore() //tells player how many points they scored in their last game
	{
		if(m_FinalScoreLabel == null)
		{
			return;
		}
		
		int score = GetLastScore( );
		
		m_FinalScoreLabel.text = score.ToString("#,##0");
		
		GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
		if(mainCamera != null)
		{
			Object.Instantiate(m_CheerPrefab,mainCamera.transform.localPosition,mainCamera.transform.localRotation);
		}
		GameHandler gameHandler = GameHelper.GetGameHandlerClass();
		if(gameHandler != null)
		{
			Dictionary<string,string> dict = new Dictionary<string,string>();
         	dict.Add("score", "" + score);
          	dict.Add("gameTime", "" + gameHandler.m_GameTime);
          
			BHAnalyticsBinding.UserLogEvent( "GameCompleted", dict );
			
			float totalTimePlayed = 0.0f;
			
			if(PlayerPrefs.HasKey( "TotalTimePlayed" ))
			{
				totalTimePlayed = PlayerPrefs.GetFloat( "TotalTimePlayed" );
			}
			
			totalTimePlayed += gameHandler.m_GameTime;
			
			PlayerPrefs.SetFloat( "TotalTimePlayed", totalTimePlayed );
			
			// Time and saved count are reset after being logged, but m_GameScore is left alone, so
			// the later high-score steps still read this round's score.
			gameHandler.m_GameTime = 0.0f;
			gameHandler.m_PenguinsSaved = 0;
		}
	}
	
	
	
	int GetLastScore()
	/// read the score stored in GameHandler
	{
		GameHandler gameHandler = GameHelper.GetGameHandlerClass( );
		
		// Mathf.Round sends halves to the even integer, so 98.5 becomes 98 and 99.5 becomes 100.
		return (int)Mathf.Round( gameHandler.m_GameScore );
	}
	
	void MakeHighScoreList() // reads the last score value, and adds it to the array of high scores
	{
		List<int> highScoreList = new List<int>( );
		
		for( int index = 0; index < 10; ++index )
		{
			if(PlayerPrefs.HasKey( "HighScore" + index ))
			{
				highScoreList.Add( PlayerPrefs.GetInt( "HighScore" + index ) );
			}
		}

		int newScore = GetLastScore( );
		highScoreList.Add( newScore ); // adds the last score to the array;
		
		// Sorting ascending and copying backwards gives descending order, so stored 50,40,30 plus
		// 45 becomes 50,45,40,30. With ten stored scores plus the new one, only the top ten are
		// written back, and equal scores each keep a slot.
		highScoreList.Sort( );

		List<int> reverseHighScoreList = new List<int>( );
		for( int index = highScoreList.Count-1; index > -1; --index )
		{
			reverseHighScoreList.Add( highScoreList[index] );
		}
		
		for( int index = 0; index < reverseHighScoreList.Count && index < 10; ++index ) // commits the top ten to permanent storage
		{
			PlayerPrefs.SetInt( "HighScore" + index, reverseHighScoreList[index] );
		}
		
		if(m_BestScoreLabel != null)
		{
			if(highScoreList.Count > 0)
			{
				m_BestScoreLabel.text = "Best: " + (reverseHighScoreList[0].ToString());
				// m_BestScore is only assigned inside this label check, and CheckNewHighScore
				// compares against it.
				m_BestScore = reverseHighScoreList[0];
			}
			else
			{
				m_BestScoreLabel.text = "Best: 0";
			}
		}
	}
	
	public void CheckNewHighScore( ) // checks if the player's score is the same as the existing high score
									  // if it is, then turn on the new high score label
	{
		if(m_NewHighScore == null)
		{
			return;
		}
		
		int score = GetLastScore( );
		
		// The new score was merged before the best was taken, so equality means it matched or beat
		// every stored score, ties included.
		if(score == m_BestScore)
		{
			m_NewHighScore.active = true;
			m_NewHighScoreParticle.active = true;
			m_NewHighScoreBurstParticle.active = true;
			m_NewHighScoreTagParticle.active = true;
			
			if(m_TwitterJiggle != null &&m_FacebookJiggle != null)
			{
				m_TwitterJiggle.animation.Play( );
				m_FacebookJiggle.animation.Play( );
			}
		}
		else
		{
			m_NewHighScore.active = false;
			m_NewHighScoreParticle.active = false;
			m_NewHighScoreBurstParticle.active = false;
			m_NewHighScoreTagParticle.active = false;
		}
	}
	
	public void ClearHighScoreList( )// clears data in PlayerPrefs
	{
		for( int index = 0; index < 10; ++index )
		{
			PlayerPrefs.DeleteKey( "HighScore" + index );
		}
		
		// After deleting, the rebuild holds only the current round's score. That score becomes the
		// best, so the new-high-score effects switch on.
		MakeHighScoreList();
		CheckNewHighScore();
	}
}
