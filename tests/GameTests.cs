/*
 * Plays the game screen through Game runs and checks penguins, score, lives, multiplier, power-ups
 * and the saved totals. A penguin's phase is read from the clip name of its animated sprite: names
 * ending in Walk, Tip, Fall or Shiver, or containing Wave. Taps are aimed by projecting a point
 * just above a penguin to screen coordinates. Several tests set m_CanKillPenguins to false so that
 * lives are kept while they wait, and one checks saved penguins across a second run in the first
 * run's data folder.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Unlike Game.Find, this looks at every object in Engine.Objects, not only active ones.
	/// </summary>
	static PenguinControl[] Penguins() { return Engine.Objects.Select(go => go.GetComponent<PenguinControl>()).Where(p => p != null).ToArray(); }

	static string Clip(PenguinControl penguin)
	{
		tk2dAnimatedSprite sprite = penguin.m_PenguinSprite.GetComponent<tk2dAnimatedSprite>();
		// A clipId of -1, which GetClipIdByName gives for an unknown name, would throw here.
		return sprite.clipNames[sprite.clipId];
	}

	static PenguinControl Tipping() { return Penguins().FirstOrDefault(p => Clip(p).EndsWith("Tip")); }

	static string Tap(Transform target)
	{
		// The point 0.6 above the penguin's position is projected to the screen. The invariant
		// culture writes the coordinates with a dot on any machine, for example 512.5 and never
		// 512,5.
		Vector3 p = Camera.main.WorldToScreenPoint(target.position + new Vector3(0, 0.6f, 0));
		return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", p.x, p.y);
	}

	static bool Active(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void PenguinsSpawnWalkAndScore()
	{
		Game game = Game.Playing();
		Assert.Equal("GameSong", Camera.main.audio.clip.name);
		Assert.True(Camera.main.audio.isPlaying);
		game.Run("wait 1.5");
		Assert.Single(Penguins());
		// After 1.5 seconds the first penguin is out and walking, and 1.6 seconds later, 3.1 in
		// all, a second has come and the score text has grown.
		Assert.EndsWith("Walk", Clip(Penguins()[0]));
		string score = Game.Find<ScoreHandler>().m_ScoreText.text;
		game.Run("wait 1.6");
		Assert.Equal(2, Penguins().Length);
		Assert.True(int.Parse(Game.Find<ScoreHandler>().m_ScoreText.text) > int.Parse(score));

		// About one penguin in four is smaller.
		PenguinSpawner spawner = Game.Find<PenguinSpawner>();
		// If one penguin in four is small, the chance that none of the 40 is small is 0.75^40,
		// about 0.00001, and the chance that all are small is 0.25^40, so both assertions hold in
		// practice.
		for (int i = 0; i < 40; i++) { Object.Instantiate(spawner.m_PenguinRockHopperPrefab, new Vector3(0, 0, 0), Quaternion.identity); }
		game.Run("wait 0.02");
		Assert.Contains(new Vector3(0.75f, 0.75f, 0.75f), Penguins().Select(p => p.transform.localScale));
		Assert.Contains(Vector3.one, Penguins().Select(p => p.transform.localScale));
	}

	[Fact]
	public void ScoreGrowsByPenguinsTimesMultiplierWithCommas()
	{
		Game game = Game.Playing();
		ScoreHandler score = Game.Find<ScoreHandler>();
		score.AddMultiplier(2);
		score.AddScore(411.6f);
		game.Run("wait 0.02");
		// AddMultiplier(15) in another test leaves 1, so the multiplier starts at 1 and becomes 3
		// here: 411.6 × 3 = 1234.8. The pattern accepts 1,230 to 1,249 to allow for rounding and
		// any score earned during the frames already run.
		Assert.Matches("^1,2[34]\\d$", score.m_ScoreText.text);
	}

	[Fact]
	public void ATappedPenguinIsSavedAndTheCountLasts()
	{
		Game game = Game.Playing();
		// Waits up to 10 seconds of game time for some penguin to reach a Tip clip.
		Assert.True(game.WaitFor(() => Tipping() != null, 10));
		PenguinControl penguin = Tipping();
		game.Run(Tap(penguin.transform));
		Assert.EndsWith("Walk", Clip(penguin));
		Assert.True(penguin.m_PenguinJumpObject.animation.isPlaying);
		Assert.True(penguin.audio.isPlaying);
		Assert.Equal(1, GameHelper.GetGameHandlerClass().m_PenguinsSaved);
		game.Run("wait 1.5");
		Assert.NotNull(penguin);
		// Life0 still being active shows that the saved penguin cost no life.
		Assert.True(Active("Life0"));

		Game next = Game.In(game.Folder, "--offline");
		next.Run("wait 4.4", "tap Start");
		Assert.True(next.WaitFor(() => Tipping() != null, 10));
		next.Run(Tap(Tipping().transform));
		// The second run shares the first run's folder, so the saved count goes from 1 to 2.
		Assert.Equal(2, PlayerPrefs.GetInt("SavedPenguins"));

		// Rescued and tipped again within the second, it still has a whole second from the new tip.
		penguin = ((GameObject)Object.Instantiate(Game.Find<PenguinSpawner>().m_PenguinRockHopperPrefab, new Vector3(2, 0, -2), Quaternion.identity)).GetComponent<PenguinControl>();
		next.Run("wait 0.02");
		penguin.WalkAnimation();
		penguin.m_PenguinJumpObject.animation.AddClip("Jump", 0.2f);
		Collider edge = GameObject.FindGameObjectWithTag("Edge").collider;
		// The first tip is sent at 0 and the click at 0.1, and the second tip follows at 0.4. At
		// 1.1 seconds, a second after the first tip, the penguin is still tipping, and it falls
		// only after 1.5, over a second after the second tip.
		penguin.SendMessage("OnTriggerEnter", edge);
		next.Run("wait 0.1");
		penguin.SendMessage("OnPenguinClicked");
		next.Run("wait 0.3");
		penguin.SendMessage("OnTriggerEnter", edge);
		next.Run("wait 0.7");
		Assert.EndsWith("Tip", Clip(penguin));
		next.Run("wait 0.4");
		Assert.EndsWith("Fall", Clip(penguin));
	}

	[Fact]
	public void APenguinLeftAloneDivesAndALifeIsLost()
	{
		Game game = Game.Playing();
		Assert.True(game.WaitFor(() => Tipping() != null, 10));
		PenguinControl penguin = Tipping();
		game.Run("wait 1");
		// A second after the tip the penguin falls and dives, but no life is lost until 0.8
		// seconds later, when it is gone and the splash shows.
		Assert.EndsWith("Fall", Clip(penguin));
		Assert.Equal("Dive", penguin.animation.lastPlayed);
		Assert.True(Active("Life0"));
		game.Run("wait 0.8");
		Assert.True(penguin == null);
		Assert.True(Active("Splash(Clone)"));
		Assert.True(Active("SplashAudio(Clone)"));
		Assert.False(Active("Life0"));
		Assert.True(Active("Death0"));

		// With no splash sound set, the dive still costs a life.
		Assert.True(game.WaitFor(() => Tipping() != null, 10));
		penguin = Tipping();
		// Removing the splash sound shows that losing the life does not depend on it: the second
		// dive still turns Death1 on.
		penguin.m_SplashAudioPrefab = null;
		game.Run("wait 1.8");
		Assert.True(penguin == null);
		Assert.True(Active("Death1"));
	}

	// A box that falls from below the floe into the sea.
	static GameObject Crate()
	{
		GameObject crate = new GameObject("Crate");
		crate.AddComponent<BoxCollider>();
		// The Rigidbody matters: Physics.Step only pairs colliders when at least one side has a
		// body, so without one no trigger message would reach the sea.
		crate.AddComponent<Rigidbody>();
		crate.transform.position = new Vector3(0, -8, 0);
		return crate;
	}

	[Fact]
	public void AnythingFallingIntoTheSeaCostsALife()
	{
		Game game = Game.Playing();
		GameObject crate = Crate();
		game.Run("wait 0.1");
		Assert.True(crate == null);
		Assert.True(Active("Splash(Clone)"));
		Assert.True(Active("Death0"));

		// With no splash sound set, it still costs a life.
		Game.Find<DeathPlane>().m_SplashAudioPrefab = null;
		Crate();
		game.Run("wait 0.1");
		Assert.True(Active("Death1"));
	}

	[Fact]
	public void MultiplierRisesEveryFifteenSecondsAndALostLifeResetsIt()
	{
		Game game = Game.Playing();
		ScoreHandler score = Game.Find<ScoreHandler>();
		score.m_CanKillPenguins = false;
		// With lives kept, the multiplier is still x01 at 14.8 seconds and becomes x02 at 15.0.
		game.Run("wait 14.8");
		Assert.Equal("x01", score.m_MultiplierSprite.spriteName);
		game.Run("wait 0.2");
		Assert.Equal("x02", score.m_MultiplierSprite.spriteName);
		Assert.Equal("MultiplierIn", score.m_MultiplierContainer.animation.lastPlayed);
		Assert.True(Active("MultiplierAudio(Clone)"));

		score.m_CanKillPenguins = true;
		// Losing a life once penguins can be killed again resets the multiplier to x01 and plays
		// MultiplierOut, and MultiplierIn plays 0.6 seconds later.
		score.gameObject.SendMessage("AddLife", -1);
		game.Run("wait 0.02");
		Assert.Equal("x01", score.m_MultiplierSprite.spriteName);
		Assert.Equal("MultiplierOut", score.m_MultiplierContainer.animation.lastPlayed);
		game.Run("wait 0.6");
		Assert.Equal("MultiplierIn", score.m_MultiplierContainer.animation.lastPlayed);
	}

	[Fact]
	public void MultiplierStaysWithinFifteenAndFreezingDoublesIt()
	{
		Game game = Game.Playing();
		ScoreHandler score = Game.Find<ScoreHandler>();
		score.AddMultiplier(15);
		// From 1, adding 15 would give 16, and the test expects 1: an add that would pass 15
		// leaves the value as it was, as does the last +1 at 15.
		Assert.Equal(1, score.m_Multiplier);
		score.AddMultiplier(6);
		score.FreezeMultiplier(true);
		// Freezing doubles 7 to 14, and the test expects 8 after thawing, one more than the 7
		// before the freeze, so the 1 added while frozen is kept.
		Assert.Equal(14, score.m_Multiplier);
		score.AddMultiplier(1);
		Assert.Equal(15, score.m_Multiplier);
		score.FreezeMultiplier(false);
		Assert.Equal(8, score.m_Multiplier);
		score.AddMultiplier(7);
		score.AddMultiplier(1);
		Assert.Equal(15, score.m_Multiplier);
	}

	[Fact]
	public void TheFifthLostLifeEndsTheGame()
	{
		Game game = Game.Playing();
		ScoreHandler score = Game.Find<ScoreHandler>();
		game.Run("wait 2");
		for (int i = 0; i < 4; i++) { score.SendMessage("AddLife", -1); }
		Assert.DoesNotContain("GameLost", game.Run("wait 0.2"));
		// After four losses, Life4 is shown and Life3 is not, and the game has not ended.
		Assert.True(Active("Life4") && !Active("Life3"));
		score.m_PenguinTypeKilled = 1;
		score.SendMessage("AddLife", -1);
		// Setting the kill type to 1 names Macaroni as the cause. The +1 life sent right after the
		// fifth loss does not stop the game from ending.
		score.SendMessage("AddLife", 1);
		string output = game.Run("wait 0.2");
		Assert.Contains("Analytics: GameLost cause=Macaroni", output);
		Assert.Contains("Analytics: GameCompleted score=", output);
		Assert.Equal("MenuSong", Camera.main.audio.clip.name);
		Assert.True(Active("ReplayScreen(Clone)"));
		GameHandler handler = GameHelper.GetGameHandlerClass();
		Assert.False(handler.m_GameRunning);
		Assert.True(handler.m_GameScore > 0);
	}

	[Fact]
	public void GameTimeIsCountedAndAddedUp()
	{
		Game game = Game.Playing();
		game.Run("wait 3");
		GameHandler handler = GameHelper.GetGameHandlerClass();
		Assert.True(handler.m_GameRunning);
		// The range allows for the 0.1 seconds that Game.Playing waits and for frame steps.
		Assert.InRange(handler.m_GameTime, 2.9f, 3.2f);
		ScoreHandler score = Game.Find<ScoreHandler>();
		for (int i = 0; i < 5; i++) { score.SendMessage("AddLife", -1); }
		Assert.Matches("GameCompleted score=\\d+, gameTime=3\\.", game.Run("wait 0.2"));
		float total = PlayerPrefs.GetFloat("TotalTimePlayed");
		Assert.InRange(total, 3f, 3.4f);
		// Replays and clears three OK prompts, then plays about 2 seconds, so the total grows by 2
		// to 2.4 seconds.
		game.Run("wait 2", "tap Replay", "wait 0.1", "tap OK", "tap OK", "tap OK", "wait 2");
		score = Game.Find<ScoreHandler>();
		for (int i = 0; i < 5; i++) { score.SendMessage("AddLife", -1); }
		game.Run("wait 0.2");
		Assert.InRange(PlayerPrefs.GetFloat("TotalTimePlayed") - total, 2f, 2.4f);
	}

	// Waits, with lives kept, until the power-up's button is offered.
	static GameObject Offered(Game game, string button)
	{
		Game.Find<ScoreHandler>().m_CanKillPenguins = false;
		// Waits up to 300 seconds of game time, which is long enough only because lives are kept.
		Assert.True(game.WaitFor(() => Active(button), 300));
		return GameObject.Find(button);
	}

	[Fact]
	public void DeepFreezeFreezesThePenguinsAndDoublesTheMultiplier()
	{
		Game game = Game.Playing();
		Offered(game, "DeepFreeze");
		UIGameScreen screen = Game.Find<UIGameScreen>();
		int multiplier = screen.m_ScoreHandler.m_Multiplier;
		string output = game.Run("tap DeepFreeze");
		Assert.Matches("Analytics: FreezePowerup time=\\d", output);
		Assert.False(Active("DeepFreeze") || Active("TourBoat"));
		Assert.False(screen.m_PenguinSpawner.m_Spawning);
		game.Run("wait 1.1");
		Assert.All(Penguins(), p => Assert.EndsWith("Shiver", Clip(p)));
		Assert.True(screen.m_StormClouds.IsAlive());
		// The doubled multiplier is capped at 15, so 9, for example, becomes 15 and not 18.
		Assert.Equal(System.Math.Min(2 * multiplier, 15), screen.m_ScoreHandler.m_Multiplier);
		Assert.True(Active("StormAudio(Clone)") && Active("TeethChatterAudio(Clone)"));
		game.Run("wait 2");
		Assert.True(screen.m_PenguinSpawner.m_Spawning);
		Assert.All(Penguins(), p => Assert.DoesNotContain("Shiver", Clip(p)));
	}

	[Fact]
	public void TourBoatMakesThemPoseAndNoOtherPowerupRunsMeanwhile()
	{
		Game game = Game.Playing();
		Offered(game, "TourBoat");
		UIGameScreen screen = Game.Find<UIGameScreen>();
		Assert.Matches("Analytics: BoatPowerup time=\\d", game.Run("tap TourBoat"));
		Assert.DoesNotContain("FreezePowerup", game.Run("wait 1.5"));
		// A Deep Freeze click during the boat is expected to be ignored: the boat keeps playing,
		// and the penguins keep waving.
		screen.ButtonClickDeepFreeze();
		Assert.True(screen.m_Boat.animation.isPlaying);
		Assert.All(Penguins(), p => Assert.Contains("Wave", Clip(p)));
		game.Run("wait 0.6");
		// The boat flashes about 0.6 seconds after the click and is back to its usual material by
		// 1.1.
		Assert.Equal("BoatFlash", screen.m_Boat.renderer.material.name);
		game.Run("wait 0.5");
		Assert.Equal("Boat", screen.m_Boat.renderer.material.name);
		game.Run("wait 3.3");
		Assert.False(Active("DeepFreeze") || Active("TourBoat"));
		// 3.3 seconds on, the buttons are gone and spawning is still off; it resumes within 0.2
		// seconds.
		Assert.False(screen.m_PenguinSpawner.m_Spawning);
		game.Run("wait 0.2");
		Assert.True(screen.m_PenguinSpawner.m_Spawning);
		Assert.All(Penguins(), p => Assert.EndsWith("Walk", Clip(p)));
	}

	[Fact]
	public void ADragAcrossATippingPenguinSavesIt()
	{
		Game game = Game.Playing();
		Assert.True(game.WaitFor(() => Tipping() != null, 10));
		PenguinControl penguin = Tipping();
		Vector3 p = Camera.main.WorldToScreenPoint(penguin.transform.position + new Vector3(0, 0.6f, 0));
		// The drag keeps one height and runs from 100 pixels left of the penguin to 100 right of
		// it, so it crosses the penguin.
		game.Run(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", p.x - 100, p.y, p.x + 100));
		Assert.EndsWith("Walk", Clip(penguin));
		Assert.Equal(1, PlayerPrefs.GetInt("SavedPenguins"));
	}

	[Fact]
	public void PenguinsThatMeetTurnAbout()
	{
		Game game = Game.Playing();
		PenguinSpawner spawner = Game.Find<PenguinSpawner>();
		PenguinControl a = ((GameObject)Object.Instantiate(spawner.m_PenguinRockHopperPrefab, new Vector3(-2, 0, 0), Quaternion.identity)).GetComponent<PenguinControl>();
		PenguinControl b = ((GameObject)Object.Instantiate(spawner.m_PenguinMacaroniPrefab, new Vector3(2, 0, 0), Quaternion.identity)).GetComponent<PenguinControl>();
		game.Run("wait 0.02");
		a.WalkAnimation();
		b.WalkAnimation();
		bool turned = false;
		// About one meeting in ten is let pass, so they meet up to three times.
		for (int i = 0; i < 3 && !turned; i++) {
			game.Run("wait 1.1");
			float before = a.transform.eulerAngles.y + b.transform.eulerAngles.y;
			b.transform.position = a.transform.position + new Vector3(0.5f, 0, 0);
			game.Run("wait 0.04");
			// A change of more than one degree in the two headings' sum means that at least one
			// penguin turned. Moving b back afterwards separates them before the next try.
			turned = System.Math.Abs(a.transform.eulerAngles.y + b.transform.eulerAngles.y - before) > 1;
			b.transform.position = new Vector3(2, 0, 0);
		}
		Assert.True(turned);
	}
}
