/*
 * Launches the game offline and checks the start screen's controls: the load screen hands over
 * after about 4.2 s, options slide, sound toggles mute and persist, credits and store open and
 * return, and Escape or Exit end the run. Tests that touch the start screen first wait 4.4 s so
 * that the screen is up.
 */
using UnityEngine;
using Xunit;

public class StartScreenTests
{
	[Fact]
	public void OfflineLaunchOpensTheStartScreenAfterTheLoadScreen()
	{
		Game game = new Game("--offline");
		// The loading line is already in the launch output; at 4.2 s the load screen is still up,
		// and 0.1 s later the start screen has replaced it.
		Assert.Contains("GUI: Loading", game.Output);
		Assert.Contains("LoadScreen", game.Run("wait 4.2", "screen"));
		string screen = game.Run("wait 0.1", "screen");
		Assert.Contains("StartScreen(Clone)", screen);
		Assert.DoesNotContain("LoadScreen", screen);
		// No update was downloaded: no More Apps button, and the screen removed its store and ads.
		Assert.Null(GameObject.Find("MoreApps"));
		Assert.Null(GameObject.Find("Store"));
		Assert.NotNull(GameObject.Find("Exit"));
	}

	[Fact]
	public void OptionsSlideUpThenDown()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		Assert.Contains("OptionsSlider, pos (-3.3, 7.9, -14.4), animation OptionsUp playing", game.Run("tap Options", "screen"));
		Assert.Contains("animation OptionsDown playing", game.Run("tap Options", "screen"));
	}

	[Fact]
	public void SoundSettingsMuteAndLastToTheNextRun()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4", "tap Effects", "tap Music");
		AudioHandler audio = GameHelper.GetAudioHandlerClass();
		// A checked box means muted: the two taps drive both the effect volume and the music
		// volume to 0.
		Assert.Equal(0f, audio.m_EffectVolume);
		Assert.Equal(0f, Camera.main.audio.volume);

		// A run in the same folder comes back with both boxes checked and the music still silent;
		// unchecking them restores music at 0.25 and effects at 1.
		Game next = Game.In(game.Folder, "--offline");
		next.Run("wait 4.4");
		Assert.True(GameObject.Find("Effects").GetComponent<UICheckbox>().isChecked);
		Assert.True(GameObject.Find("Music").GetComponent<UICheckbox>().isChecked);
		Assert.Equal(0f, Camera.main.audio.volume);
		next.Run("tap Music", "tap Effects");
		Assert.Equal(0.25f, Camera.main.audio.volume);
		Assert.Equal(1f, GameHelper.GetAudioHandlerClass().m_EffectVolume);
	}

	[Fact]
	public void CreditsOpenAndOkReturns()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4", "tap Credits", "wait 0.1");
		Assert.NotNull(GameObject.Find("CreditsScreen(Clone)"));
		Assert.Null(GameObject.Find("StartScreen(Clone)"));
		game.Run("tap OK", "wait 0.1");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
	}

	[Fact]
	public void StoreShowsItsButtonsAndOkayReturns()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		GameHelper.GetUIHandlerClass().ShowStore();
		string screen = game.Run("wait 0.1", "screen");
		Assert.Contains("Purchase3", screen);
		Assert.DoesNotContain("StoreUnavailable", screen);
		Assert.DoesNotContain("StorePurchasePending", screen);
		game.Run("tap Okay", "wait 0.1");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
	}

	[Fact]
	public void EscapeAsksToQuitAndOnlyQuitQuits()
	{
		Game game = new Game("--offline");
		game.Run("wait 4.4");
		Assert.Contains("[Quit] [Continue Playing]", game.Run("key Escape"));
		game.Run("alert Continue Playing", "wait 0.1");
		Assert.False(Engine.HasQuit);
		// With no alert open, answering Quit reports No alert and does not quit; only the Quit of
		// a second Escape prompt ends the run.
		Assert.Contains("No alert", game.Run("alert Quit"));
		game.Run("key Escape");
		Assert.Contains("Analytics: PenguinPartyQuit", game.Run("alert Quit"));
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void ExitQuits()
	{
		Game game = new Game("--offline");
		Assert.Contains("Analytics: PenguinPartyQuit", game.Run("wait 4.4", "tap Exit"));
		Assert.True(Engine.HasQuit);
	}
}
