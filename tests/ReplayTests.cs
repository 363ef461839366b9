/*
 * Drives the game through lost rounds to check the replay screen: the scores shown, the saved
 * top-ten list, the new-best banner, the one-time tutorial and the way back to the menu. LoseAGame
 * ends a round through play, while Replay opens the screen straight from the handlers with a
 * chosen score. Game.In reopens a run in an earlier run's folder so that saved scores carry over.
 */
using UnityEngine;
using Xunit;

public class ReplayTests
{
	static bool Active(string name) { return GameObject.Find(name) != null; }

	/// <summary>
	/// Sends AddLife with -1 five times, then waits 0.2 s; the end-of-game analytics line appears
	/// in the output of that wait, which is returned.
	/// </summary>
	static string LoseAGame(Game game)
	{
		ScoreHandler score = Game.Find<ScoreHandler>();
		for (int i = 0; i < 5; i++) { score.SendMessage("AddLife", -1); }
		return game.Run("wait 0.2");
	}

	[Fact]
	public void ReplayScreenShowsTheFinalAndBestScores()
	{
		Game game = Game.Playing();
		Game.Find<ScoreHandler>().AddScore(2000);
		// AddScore(2000) plus the points gained while losing gives a final score between 2,000 and
		// 2,099. That is why the analytics check stops at score=20 and the label pattern allows
		// two free digits.
		string output = LoseAGame(game);
		Assert.Contains("Analytics: GameCompleted score=20", output);
		UIReplayScreen screen = Game.Find<UIReplayScreen>();
		Assert.Matches("^2,0\\d\\d$", screen.m_FinalScoreLabel.text);
		int best = PlayerPrefs.GetInt("HighScore0");
		Assert.Equal("Best: " + best, screen.m_BestScoreLabel.text);
		Assert.True(Active("NewHighScore") && Active("NewHighScoreParticle"));
		Assert.True(Game.Find<AudioPlayer>().audio.isPlaying);
		Assert.False(Active("Replay") || Active("FacebookContainer") || Active("ITunesAd"));

		Game next = Game.In(game.Folder, "--offline");
		next.Run("wait 4.4", "tap Start", "wait 0.1");
		LoseAGame(next);
		Assert.Equal("Best: " + best, Game.Find<UIReplayScreen>().m_BestScoreLabel.text);
		Assert.Equal(best, PlayerPrefs.GetInt("HighScore0"));
		Assert.True(PlayerPrefs.GetInt("HighScore1") < best);
		Assert.False(Active("NewHighScore") || Active("NewHighScoreBurstParticle"));
	}

	[Fact]
	public void ReplayLeadsThroughTheTutorialOnceAndMenuReturns()
	{
		Game game = Game.Playing();
		LoseAGame(game);
		// 1.8 s here plus LoseAGame's 0.2 s is 2.0 s after the last life, and Replay is still
		// hidden; 0.3 s later it can be tapped.
		game.Run("wait 1.8");
		Assert.False(Active("Replay"));
		game.Run("wait 0.3", "tap Replay", "wait 0.1");
		UITutorialScreen tutorial = Game.Find<UITutorialScreen>();
		Assert.Equal("Tutorial1", tutorial.m_Tutorial.renderer.sharedMaterial.mainTexture.name);
		game.Run("tap OK", "tap OK");
		Assert.Equal("Tutorial3", tutorial.m_Tutorial.renderer.sharedMaterial.mainTexture.name);
		Assert.False(PlayerPrefs.HasKey("Tutorial"));
		game.Run("tap OK", "wait 0.1");
		Assert.True(PlayerPrefs.HasKey("Tutorial"));
		Assert.True(Game.Find<UIGameScreen>().m_GameStarted);

		LoseAGame(game);
		game.Run("wait 2", "tap Replay", "wait 0.1");
		Assert.NotNull(Game.Find<UIGameScreen>());
		LoseAGame(game);
		game.Run("tap Menu", "wait 0.1");
		Assert.NotNull(Game.Find<UIStartScreen>());
	}

	// Shows the replay screen for a game that ended with the given score.
	static UIReplayScreen Replay(Game game, float score)
	{
		UIHandler handler = GameHelper.GetUIHandlerClass();
		handler.ShowStart();
		game.Run("wait 0.02");
		GameHelper.GetGameHandlerClass().m_GameScore = score;
		handler.ShowReplay();
		game.Run("wait 0.04");
		return Game.Find<UIReplayScreen>();
	}

	[Fact]
	public void TheTopTenAreKeptBestFirstAndATieLightsTheBanner()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		for (int i = 0; i < 10; i++) { PlayerPrefs.SetInt("HighScore" + i, 100 - 10 * i); }
		Replay(game, 55);
		// 55 goes in at index 5, the scores below it shift down one and 10 falls off, so no
		// HighScore10 is written.
		int[] expected = { 100, 90, 80, 70, 60, 55, 50, 40, 30, 20 };
		for (int i = 0; i < 10; i++) { Assert.Equal(expected[i], PlayerPrefs.GetInt("HighScore" + i)); }
		Assert.False(PlayerPrefs.HasKey("HighScore10"));
		Assert.False(Active("NewHighScore"));

		// A tie with the top score is placed after it, at HighScore1, and still lights the banner.
		Replay(game, 100);
		Assert.Equal(100, PlayerPrefs.GetInt("HighScore1"));
		Assert.True(Active("NewHighScore"));

		UIReplayScreen screen = Replay(game, 12);
		Assert.False(Active("NewHighScore"));
		// Setting the flag and waiting a frame empties the list, which leaves the current 12 as
		// the only entry, the best and a new high score.
		screen.m_ClearHighScores = true;
		game.Run("wait 0.02");
		Assert.Equal(12, PlayerPrefs.GetInt("HighScore0"));
		Assert.False(PlayerPrefs.HasKey("HighScore1"));
		Assert.Equal("Best: 12", screen.m_BestScoreLabel.text);
		Assert.True(Active("NewHighScore"));
	}
}
