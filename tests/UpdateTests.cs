using System.IO;
using UnityEngine;
using Xunit;

public class UpdateTests
{
	// An update server's files in a folder of their own, reached by file:// addresses.
	static string Server(string folder, int imageWidth)
	{
		byte[] png = new byte[33];
		new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R' }.CopyTo(png, 0);
		// The width sits big-endian in bytes 18 and 19. It is written here and read back by
		// SavedImageWidth, so the width shows which copy the game kept.
		png[18] = (byte)(imageWidth >> 8);
		png[19] = (byte)imageWidth;
		png[22] = 10;
		File.WriteAllBytes(Path.Combine(folder, "more_apps_image.png"), png);
		File.WriteAllText(Path.Combine(folder, "sw-version.json"), "{\"version\": 1, \"image\": \"file://" + folder + "/more_apps_image.png\", \"coin_multiplier\": 1, \"ir\": {\"w\": 1536}, \"links\": ["
			+ "{\"x\": 400, \"y\": 600, \"w\": 800, \"h\": 400, \"android\": \"https://apps.example/first\"},"
			+ "{\"x\": 1000, \"y\": 1600, \"w\": 500, \"h\": 250, \"android\": \"back\"}]}");
		return "file://" + folder + "/";
	}

	static int SavedImageWidth(Game game)
	{
		byte[] png = File.ReadAllBytes(Path.Combine(game.Folder, "more_apps_image.png"));
		return png[18] << 8 | png[19];
	}

	[Fact]
	public void LaunchDownloadsANewerVersionOnce()
	{
		string folder = Game.NewFolder(), server = Server(folder, 2560);
		Game game = new Game("--updates", server);
		game.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("MoreApps"));
		Assert.Equal(2560, SavedImageWidth(game));
		Assert.Equal(1, PlayerPrefs.GetInt("more_apps_version"));
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("more_apps_scale"));
		// The link rectangles are saved rewritten, not as served: x 400 and y 600 become 72 and
		// 544.
		Assert.Contains("\"x\":72", PlayerPrefs.GetString("more_apps_links"));
		Assert.Contains("\"y\":544", PlayerPrefs.GetString("more_apps_links"));

		// The server now offers a 1000-wide image under the same version 1, so the second run
		// keeps the 2560 copy.
		Server(folder, 1000);
		Game next = Game.In(game.Folder, "--updates", server);
		next.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
		Assert.Equal(2560, SavedImageWidth(next));

		// Held in the other landscape orientation, the short side still sets the scale.
		Game right = new Game("--updates", server);
		Screen.orientation = ScreenOrientation.LandscapeRight;
		right.Run("wait 0.1");
		Assert.Equal(0.5f, PlayerPrefs.GetFloat("more_apps_scale"));
	}

	[Fact]
	public void AServerThatDoesNotAnswerGivesTheMainSceneAfterFifteenSeconds()
	{
		Game game = new Game("--updates", "http://127.0.0.1:9/");
		// Nothing answers at this address. At 14.9 s the load screen is still waiting, and at 15.1
		// s the start screen is up with no version saved, so GetInt gives 0.
		game.Run("wait 14.9");
		Assert.NotNull(GameObject.Find("LoadScreen"));
		game.Run("wait 0.2");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
		Assert.Equal(0, PlayerPrefs.GetInt("more_apps_version"));
	}

	[Fact]
	public void MoreAppsShowsTheImageOpensLinksAndGoesBack()
	{
		Game game = new Game("--updates", Server(Game.NewFolder(), 2560));
		game.Run("wait 0.1", "tap MoreApps", "wait 0.1");
		UIMoreAppsScreen screen = Game.Find<UIMoreAppsScreen>();
		// 1280 is the 2560-wide image at the saved 0.5 scale; on the 1536 screen below, the scale
		// is 1 and the size is 2560.
		Assert.Equal(new Vector3(1280, 1280, 1), screen.m_Texture.transform.localScale);
		Assert.Equal(2560, screen.m_Texture.material.mainTexture.width);
		// Taps are in screen coordinates: 100,100 hits the first link, 1000,700 misses both links,
		// and 400,600 hits the back link, which reloads the start scene.
		Assert.Contains("OpenURL: https://apps.example/first", game.Run("tap 100 100"));
		Assert.DoesNotContain("OpenURL", game.Run("tap 1000 700"));
		Assert.Contains("GUI: Loading", game.Run("tap 400 600"));
		game.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));

		game.Run("tap MoreApps", "wait 0.1");
		Assert.Contains("GUI: Loading", game.Run("key Escape"));
		game.Run("wait 0.1");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));

		// On a screen as large as the inner rectangle, the image is drawn at the links' scale 1.
		Game large = new Game("--updates", Server(Game.NewFolder(), 2560));
		large.Run("resize 1536 1536", "wait 0.1", "tap MoreApps", "wait 0.1");
		Assert.Equal(new Vector3(2560, 2560, 1), Game.Find<UIMoreAppsScreen>().m_Texture.transform.localScale);

		// With no links ever saved, a tap opens nothing and Escape still goes back.
		Game offline = new Game("--offline");
		offline.Run("wait 4.4");
		Application.LoadLevel("More Apps Scene");
		Assert.DoesNotContain("Exception", offline.Run("wait 0.1", "tap 100 100"));
		offline.Run("key Escape", "wait 0.1");
		Assert.NotNull(GameObject.Find("StartScreen(Clone)"));
	}
}
