/*
 * Starts the app through Game, steps it with wait, tap, pause, resume, resize and quit commands,
 * and checks both the printed analytics lines and the state left in the scene. Each Game begins in
 * a fresh data folder, except the second run of the run-counting test, which reuses the first
 * one's folder so that saved counts carry over. Most tests wait 4.4 seconds before acting.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class AppLifeTests
{
	static bool Active(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void EachStartOfTheMainSceneCountsARun()
	{
		Game game = new Game("--offline");
		string first = game.Run("wait 4.4");
		Assert.Contains("Analytics: DeviceFirstRun", first);
		Assert.Contains("executions=1", first);
		// Game.In reuses the first run's data folder, so the saved run count carries over: there
		// is no first-run event this time, and the count reaches 2.
		string second = Game.In(game.Folder, "--offline").Run("wait 4.4");
		Assert.DoesNotContain("DeviceFirstRun", second);
		Assert.Contains("executions=2", second);
		Assert.Equal(2, PlayerPrefs.GetInt("Runs"));
	}

	[Fact]
	public void PauseResumeResizeAndQuitAreReported()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		Assert.Contains("Analytics: session ended", game.Run("pause"));
		Assert.Contains("Analytics: session started", game.Run("resume"));
		Vector3 sea = GameObject.Find("Sea").transform.localScale;
		Assert.Contains("Analytics: ScreenSize width=2048, height=768", game.Run("resize 2048 768"));
		game.Run("wait 0.02");
		// After one frame at the new size, the sea's x scale is expected to be double what it was;
		// precision 2 compares after rounding to two decimals.
		Assert.Equal(2 * sea.x, GameObject.Find("Sea").transform.localScale.x, 2);
		Assert.Equal(2065.3f, GameObject.Find("Background").transform.localScale.x, 0);
		Assert.Contains("Analytics: PenguinPartyQuit", game.Run("quit"));
	}

	[Fact]
	public void TheFloatingPowerupSlowsTimeAndGoes()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4", "tap Powerup");
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Active("Powerup"));
		// A frame time of 0.01 is half of the 0.02 that the tests wait for a single frame, in line
		// with the 0.5 time scale.
		Assert.Equal(0.01f, Time.deltaTime);
	}

	[Fact]
	public void TheMainScenesBehavioursDoTheirWork()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		Transform powerup = GameObject.Find("Powerup").transform;
		float y = powerup.position.y;
		Assert.False(GameObject.Find("Title").animation.isPlaying);
		game.Run("wait 1");
		Assert.NotEqual(y, powerup.position.y);
		Vector3 toCamera = (Camera.main.transform.position - powerup.position).normalized;
		// For unit vectors, a dot product above 0.999 keeps the power-up's forward within about
		// 2.6 degrees of the direction to the camera.
		Assert.True(Vector3.Dot(powerup.forward, toCamera) > 0.999f);
		Assert.Equal("TitleDrop", GameObject.Find("Title").animation.lastPlayed);

		Button2D options = GameObject.Find("Options").GetComponent<Button2D>();
		options.m_ButtonID = 3;
		options.DisableButton(2);
		options.DisableButton(3);
		game.Run("tap Options");
		Assert.Null(GameObject.Find("OptionsSlider").animation.lastPlayed);
		// Id 2 stays disabled through the second tap, which still plays, so only the entry for the
		// button's own id, 3, blocks it.
		options.ResetButton(3);
		game.Run("tap Options");
		Assert.Equal("OptionsUp", GameObject.Find("OptionsSlider").animation.lastPlayed);

		string song = Camera.main.audio.clip.name;
		// Twenty seconds lets the first song end: the end is logged on the main camera, and a
		// different clip plays in its place.
		string output = game.Run("wait 20");
		Assert.Contains("AudioHandler.NotifyEnd audioObj: Main Camera name: MainCamera", output);
		Assert.True(Camera.main.audio.isPlaying);
		Assert.NotEqual(song, Camera.main.audio.clip.name);
	}

	[Fact]
	public void TheGameScreensBehavioursDoTheirWork()
	{
		Game game = Game.Playing();
		MeshFilter floe = GameObject.Find("Floe").GetComponent<MeshFilter>();
		Assert.Same(floe.mesh, floe.GetComponent<MeshCollider>().sharedMesh);
		floe.mesh = new Mesh();
		game.Run("wait 0.02");
		Assert.Same(floe.mesh, floe.GetComponent<MeshCollider>().sharedMesh);

		game.Run("wait 1.5");
		PenguinControl penguin = Game.Find<PenguinControl>();
		penguin.transform.eulerAngles = new Vector3(0, 120, 0);
		penguin.m_PenguinSprite.localPosition = new Vector3(1, 1, 1);
		game.Run("wait 0.02");
		Assert.Equal(0, penguin.transform.Find("SpriteAimer").eulerAngles.y, 3);
		Assert.Equal(Vector3.zero, penguin.m_PenguinSprite.localPosition);

		GameObject.Find("DeathPlane").SendMessage("OnTriggerEnter", penguin.GetComponent<Collider>());
		Assert.True(game.WaitFor(() => Active("Splash(Clone)") && Active("SplashAudio(Clone)"), 1));
		game.Run("wait 0.9");
		Assert.True(Active("SplashAudio(Clone)"));
		game.Run("wait 0.2");
		Assert.False(Active("Splash(Clone)") || Active("SplashAudio(Clone)"));
	}

	[Fact]
	public void TheTutorialsViewportFitsBetweenItsMarkers()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		GameHelper.GetUIHandlerClass().ShowTutorial();
		game.Run("wait 0.04");
		Camera viewport = Engine.Objects.Select(go => go.GetComponent<UIViewport>()).First(v => v != null).camera;
		Assert.Equal(0.25f, viewport.rect.x, 2);
		Assert.Equal(0.5f, viewport.rect.width, 2);
		Assert.Equal(0.625f, viewport.rect.height, 2);
		Assert.Equal(0.625f, viewport.orthographicSize, 2);
	}
}
