// The scenes and prefabs that the Unity editor held, built in code: "Load Scene", "Main Scene"
// and "More Apps Scene", and the prefabs of UIHandler's screens, the penguins, splashes and sounds.
// Art is not here: clips, textures and materials are blank placeholders with a name.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds each level and prefab from code. MainCamera sets s_Camera, and Ui, Button, Label, Sprite,
/// Particles and StartScreen place objects through it, so MainCamera must run first in a level, as
/// it does in each registered level and in MainScene.
/// </summary>
public static class Scenes
{
	static Camera s_Camera;

	/// <summary>Registers the scenes; updatesUrl, when given, is the load screen's URL root.</summary>
	public static void Register(string updatesUrl)
	{
		// Each level is a delegate, so its objects are built anew every time the level loads, with
		// updatesUrl captured at registration.
		Engine.Levels["Load Scene"] = () => { MainCamera(); LoadScreen(updatesUrl); };
		Engine.Levels["Main Scene"] = () => MainScene(updatesUrl);
		Engine.Levels["More Apps Scene"] = () => { MainCamera(); MoreAppsScreen(); };
	}

	static GameObject Go(string name, GameObject parent, Vector3 position)
	{
		GameObject go = new GameObject(name);
		go.transform.position = position;
		if (parent != null) { go.transform.parent = parent.transform; }
		return go;
	}

	static GameObject Go(string name, GameObject parent) { return Go(name, parent, Vector3.zero); }

	/// <summary>
	/// Hands the finished root to the engine's prefabs and returns it, so builders can end with
	/// return Prefab(root).
	/// </summary>
	static GameObject Prefab(GameObject root)
	{
		Engine.Prefab(root);
		return root;
	}

	// A point 20 units in front of the camera, under the screen point: where the interface sits.
	static GameObject Ui(string name, GameObject parent, float x, float y)
	{
		// Needs s_Camera to have been set by MainCamera, since every interface point is projected
		// from that camera.
		Ray ray = s_Camera.ScreenPointToRay(new Vector3(x, y));
		return Go(name, parent, ray.origin + ray.direction * 20);
	}

	static T Ui<T>(string name, GameObject parent, float x, float y) where T : Component { return Ui(name, parent, x, y).AddComponent<T>(); }

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	static GameObject Button(string name, GameObject parent, float x, float y, GameObject target, string message)
	{
		GameObject go = Ui(name, parent, x, y);
		// Every button gets the same solid 1.2 by 0.4 by 0.2 box, which is what a tap hits.
		// Button2D then sends Message to MessageTarget.
		Box(go, Vector3.zero, new Vector3(1.2f, 0.4f, 0.2f), false);
		Button2D button = go.AddComponent<Button2D>();
		button.MessageTarget = target;
		button.Message = message;
		return go;
	}

	static UILabel Label(string name, GameObject parent, float x, float y, string text)
	{
		UILabel label = Ui<UILabel>(name, parent, x, y);
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, float x, float y, string spriteName)
	{
		UISprite sprite = Ui<UISprite>(name, parent, x, y);
		sprite.spriteName = spriteName;
		return sprite;
	}

	static Animation Clips(GameObject go, float length, params string[] names)
	{
		Animation animation = go.AddComponent<Animation>();
		// All clips of one call share the length. The first name becomes the default clip that
		// Play() uses, because AddClip fills clip only while it is null.
		foreach (string name in names) { animation.AddClip(name, length); }
		return animation;
	}

	/// <summary>
	/// The material takes the shader's name, so Material("Sea") is listed as material Sea.
	/// </summary>
	static Material Material(string name) { return new Material(Shader.Find(name)); }

	/// <summary>
	/// Each texture reports 1024 by 768, so the screen listing prints, for example, "texture
	/// Tutorial1 1024x768".
	/// </summary>
	static Texture Texture(string name) { return new Texture2D { name = name, width = 1024, height = 768 }; }

	// A sound prefab: it plays its placeholder clip once, then goes.
	static GameObject Sound(string name, float length)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<AudioSource>();
		go.AddComponent<AudioPlayer>().m_Clip = new AudioClip(name, length);
		return Prefab(go);
	}

	static GameObject Splash()
	{
		GameObject go = new GameObject("Splash");
		// The particles last one second, and the object is destroyed after two.
		go.AddComponent<ParticleSystem>().duration = 1;
		go.AddComponent<KillParticles>();
		go.AddComponent<DelayDestroy>().m_DelayTime = 2;
		return Prefab(go);
	}

	static void MainCamera()
	{
		// From (0, 20, -30) the camera looks down at the origin with a narrow 20 degree field of
		// view. The MainCamera tag is what Camera.main searches for, and s_Camera keeps the camera
		// for Ui.
		GameObject go = Go("Main Camera", null, new Vector3(0, 20, -30));
		go.tag = "MainCamera";
		go.transform.LookAt(Vector3.zero);
		s_Camera = go.AddComponent<Camera>();
		s_Camera.fieldOfView = 20;
	}

	static GameObject LoadScreen(string updatesUrl)
	{
		GameObject go = new GameObject("LoadScreen");
		UILoadScreen screen = go.AddComponent<UILoadScreen>();
		screen.loadingStyle = new GUIStyle();
		// Without a URL, the screen keeps UILoadScreen's own URL_ROOT.
		if (updatesUrl != null) { screen.URL_ROOT = updatesUrl; }
		return go;
	}

	static void MainScene(string updatesUrl)
	{
		// The camera comes first, since the screen prefabs below are placed through it.
		MainCamera();
		s_Camera.gameObject.AddComponent<AudioSource>();
		s_Camera.gameObject.AddComponent<AudioIsPlaying>().m_AudioName = "MainCamera";

		GameObject sea = Go("Sea", null, new Vector3(0, -0.5f, 0));
		sea.AddComponent<Renderer>().material = Material("Sea");

		GameObject handler = new GameObject("GameHandler");
		handler.tag = "GameHandler";
		handler.AddComponent<GameHandler>().m_Background = sea;
		// The load and more-apps screens come from the same builders the levels use, which do not
		// prefab them, so they are prefabbed here. The other screens prefab themselves.
		handler.AddComponent<UIHandler>().m_UIScreenPrefabs = new List<GameObject> {
			StartScreen(), StoreScreen(), Prefab(LoadScreen(updatesUrl)), GameScreen(),
			ReplayScreen(), TutorialScreen(), CreditsScreen(), Prefab(MoreAppsScreen())
		};
		AudioHandler audio = handler.AddComponent<AudioHandler>();
		audio.m_MainCamera = s_Camera;
		audio.m_Songs = new List<AudioClip> { new AudioClip("Song1", 20), new AudioClip("Song2", 20) };

		new GameObject("PowerupManager").AddComponent<PowerupManagerScript>();
		// The powerup has a solid box at (6, 1, -3), is turned toward the camera and is moved by
		// OceanWaves.
		GameObject powerup = Go("Powerup", null, new Vector3(6, 1, -3));
		Box(powerup, Vector3.zero, new Vector3(0.8f, 0.8f, 0.8f), false);
		powerup.AddComponent<PowerupScript>();
		powerup.AddComponent<FaceCamera>();
		powerup.AddComponent<OceanWaves>().amount = 0.2f;
	}

	static GameObject StartScreen()
	{
		GameObject root = new GameObject("StartScreen");
		UIStartScreen screen = root.AddComponent<UIStartScreen>();
		// Every button of this screen sends its message to the root, where UIStartScreen sits.
		Button("Start", root, 512, 420, root, "StartGame");
		screen.m_OptionsButton = Button("Options", root, 150, 100, root, "ShowGameOptions");
		Button("Credits", root, 350, 100, root, "ShowCreditsButtonPressed");
		screen.m_ButtonMoreApps = Button("MoreApps", root, 674, 100, root, "ShowMoreApps");
		screen.m_ButtonExit = Button("Exit", root, 874, 100, root, "GameExit");

		screen.m_OptionsSlider = Ui("OptionsSlider", root, 150, 230);
		Clips(screen.m_OptionsSlider, 0.5f, "OptionsUp", "OptionsDown");
		// The checkboxes hang under the slider rather than the root.
		screen.m_CheckboxEffects = Checkbox("Effects", screen.m_OptionsSlider, 200, root, "CheckboxEffectsClicked");
		screen.m_CheckboxMusic = Checkbox("Music", screen.m_OptionsSlider, 260, root, "CheckboxMusicClicked");

		screen.m_ButtonGameCenter = Sprite("GameCenter", root, 950, 700, "game_center").gameObject;
		screen.m_ButtonStore = Sprite("Store", root, 950, 600, "store").gameObject;
		screen.m_ITunesAd = Sprite("ITunesAd", root, 512, 30, "itunes_ad").gameObject;

		// The background sits 30 units along the camera's view, behind the interface points at 20.
		GameObject background = Go("Background", root, s_Camera.transform.position + s_Camera.transform.forward * 30);
		background.AddComponent<UISprite>().spriteName = "start_background";
		background.AddComponent<BackgroundResize>().m_Background = background;

		GameObject title = Sprite("Title", root, 512, 600, "title").gameObject;
		Clips(title, 1, "TitleDrop");
		title.AddComponent<AnimationWait>().m_Delay = 1;
		return Prefab(root);
	}

	// An NGUI checkbox: a Button2D sends it OnClick.
	static UICheckbox Checkbox(string name, GameObject parent, float y, GameObject receiver, string functionName)
	{
		// The button is created with no target and then pointed at itself, since the object does
		// not exist before Button returns. Its OnClick reaches UICheckbox, which toggles and sends
		// functionName with the new state to the receiver.
		GameObject go = Button(name, parent, 150, y, null, "OnClick");
		go.GetComponent<Button2D>().MessageTarget = go;
		UICheckbox checkbox = go.AddComponent<UICheckbox>();
		checkbox.eventReceiver = receiver;
		checkbox.functionName = functionName;
		return checkbox;
	}

	static GameObject CreditsScreen()
	{
		GameObject root = new GameObject("CreditsScreen");
		root.AddComponent<UICreditsScreen>();
		Label("CreditsText", root, 512, 500, "Credits");
		Button("OK", root, 512, 150, root, "OkayButtonPressed");
		return Prefab(root);
	}

	static GameObject StoreScreen()
	{
		GameObject root = new GameObject("StoreScreen");
		UIStoreScreen screen = root.AddComponent<UIStoreScreen>();
		screen.m_PurchaseButtons = new[] {
			Button("Purchase1", root, 256, 400, root, "WaddlesButton1Pressed"),
			Button("Purchase2", root, 512, 400, root, "WaddlesButton2Pressed"),
			Button("Purchase3", root, 768, 400, root, "WaddlesButton3Pressed")
		};
		screen.m_StoreUnavailable = Label("StoreUnavailable", root, 512, 550, "Store unavailable").gameObject;
		screen.m_StorePurchasePending = Label("StorePurchasePending", root, 512, 500, "Purchase pending").gameObject;
		Button("Okay", root, 512, 150, root, "OkayButtonPressed");
		return Prefab(root);
	}

	static GameObject GameScreen()
	{
		GameObject root = new GameObject("GameScreen");
		UIGameScreen screen = root.AddComponent<UIGameScreen>();
		GameObject penguins = Go("Penguins", root);
		// One splash prefab and one splash sound prefab are shared by both kinds of penguin and by
		// the death plane.
		GameObject splash = Splash(), splashAudio = Sound("SplashAudio", 1);

		GameObject scoreboard = Go("Scoreboard", root);
		ScoreHandler score = scoreboard.AddComponent<ScoreHandler>();
		score.m_GameScreen = screen;
		score.m_ScoreText = Label("Score", scoreboard, 900, 720, "0");
		score.m_MultiplierContainer = Ui("MultiplierContainer", scoreboard, 900, 660);
		Clips(score.m_MultiplierContainer, 0.5f, "MultiplierIn", "MultiplierOut");
		score.m_MultiplierSprite = Sprite("Multiplier", score.m_MultiplierContainer, 900, 660, "x01");
		score.m_MultiplierAudio = Sound("MultiplierAudio", 1);
		score.m_PenguinLifeSprites = new UISprite[5];
		score.m_PenguinDeathSprites = new UISprite[5];
		for (int i = 0; i < 5; i++) {
			// The life and death sprites share each slot: x 60, 110, 160, 210 and 260, all at
			// height 720.
			score.m_PenguinLifeSprites[i] = Sprite("Life" + i, scoreboard, 60 + 50 * i, 720, "life");
			score.m_PenguinDeathSprites[i] = Sprite("Death" + i, scoreboard, 60 + 50 * i, 720, "death");
		}
		score.m_MenuSong = new AudioClip("MenuSong", 20);
		screen.m_ScoreHandler = score;

		GameObject spawnerObject = Go("PenguinSpawner", root);
		PenguinSpawner spawner = spawnerObject.AddComponent<PenguinSpawner>();
		spawner.m_PenguinRockHopperPrefab = Penguin("PenguinRockHopper", false, splash, splashAudio);
		spawner.m_PenguinMacaroniPrefab = Penguin("PenguinMacaroni", true, splash, splashAudio);
		spawner.m_ParentObject = penguins;
		spawner.m_ScoreHandler = score;
		// The four spawn points sit at plus or minus 3 on x and z, inside the floe's plus or minus
		// 4.
		spawner.m_SpawnTopLeft = Go("SpawnTopLeft", spawnerObject, new Vector3(-3, 0, 3));
		spawner.m_SpawnTopRight = Go("SpawnTopRight", spawnerObject, new Vector3(3, 0, 3));
		spawner.m_SpawnBottomLeft = Go("SpawnBottomLeft", spawnerObject, new Vector3(-3, 0, -3));
		spawner.m_SpawnBottomRight = Go("SpawnBottomRight", spawnerObject, new Vector3(3, 0, -3));
		screen.m_PenguinSpawner = spawner;

		// The floe: a solid box with its top at y 0, from -4 to 4 on x and z.
		GameObject floe = Go("Floe", root);
		Box(floe, new Vector3(0, -0.5f, 0), new Vector3(8, 1, 8), false);
		floe.AddComponent<MeshFilter>().mesh = new Mesh { name = "Floe" };
		floe.AddComponent<MeshCollider>();
		floe.AddComponent<ColliderMeshSetup>();
		floe.AddComponent<Renderer>().material = Material("Ice");
		// Each pass builds one side. Side 0 gives an edge trigger at (0, 0, 4) of size 9 by 0.8 by
		// 1, and a macaroni edge at (0, 0, 3.1) of 7.2 by 0.8 by 0.6. Side 1 mirrors these to -z,
		// and sides 2 and 3 swap x and z.
		for (int side = 0; side < 4; side++) {
			Vector3 along = side < 2 ? new Vector3(1, 0, 0) : new Vector3(0, 0, 1), across = new Vector3(along.z, 0, along.x) * (side % 2 == 0 ? 1 : -1);
			// Abs keeps the size positive where across points to -x or -z.
			Edge("Edge", root, across * 4, along * 9 + Abs(across), "Edge");
			Edge("EdgeMacaroni", root, across * 3.1f, along * 7.2f + Abs(across) * 0.6f, "EdgeMacaroni");
		}

		GameObject deathPlane = Go("DeathPlane", root, new Vector3(0, -3, 0));
		DeathPlane death = deathPlane.AddComponent<DeathPlane>();
		death.m_ParentObject = root;
		death.m_SplashPrefab = splash;
		death.m_SplashAudioPrefab = splashAudio;
		death.m_PenguinSpawner = spawner;
		GameObject seaTrigger = Go("SeaTrigger", root, new Vector3(0, -12, 0));
		// A 60 by 12 by 60 trigger reaching from y -18 to -6. ColliderMessage forwards its
		// OnTriggerEnter to the death plane.
		Box(seaTrigger, Vector3.zero, new Vector3(60, 12, 60), true);
		ColliderMessage message = seaTrigger.AddComponent<ColliderMessage>();
		message.m_MessageTarget = deathPlane;
		message.m_MessageName = "OnTriggerEnter";

		screen.m_PowerupDeepFreezeButton = Button("DeepFreeze", root, 90, 450, root, "ButtonClickDeepFreeze");
		// Each powerup button also carries a one-clip tk2d animation on the same object.
		screen.m_PowerupDeepFreezeAnimation = Tk2d(screen.m_PowerupDeepFreezeButton, "DeepFreeze");
		screen.m_PowerupTourBoatButton = Button("TourBoat", root, 90, 330, root, "ButtonClickTourBoat");
		screen.m_PowerupTourBoatAnimation = Tk2d(screen.m_PowerupTourBoatButton, "TourBoat");
		ParticleSystem clouds = Go("StormClouds", root, new Vector3(0, 6, 0)).AddComponent<ParticleSystem>();
		// With playOnAwake off, the clouds stay out of the screen listing until something calls
		// Play.
		clouds.playOnAwake = false;
		clouds.duration = 2;
		screen.m_StormClouds = clouds;

		screen.m_Boat = Go("Boat", root, new Vector3(-7, 0, 6));
		screen.m_BoatMaterial = Material("Boat");
		screen.m_BoatFlashMaterial = Material("BoatFlash");
		// The boat starts with its normal material; the flash material is only held by the screen.
		screen.m_Boat.AddComponent<Renderer>().material = screen.m_BoatMaterial;
		Clips(screen.m_Boat, 6, "BoatPass");
		screen.m_Boat.AddComponent<OceanWaves>().amount = 0.2f;

		screen.m_StormAudio = Sound("StormAudio", 2);
		screen.m_SnapshotAudio = Sound("SnapshotAudio", 0.5f);
		screen.m_TeethChatterAudio = Sound("TeethChatterAudio", 2);
		screen.m_BoatAudio = Sound("BoatAudio", 4);
		screen.m_GameplaySong = new AudioClip("GameSong", 20);
		return Prefab(root);
	}

	static Vector3 Abs(Vector3 v) { return new Vector3(System.Math.Abs(v.x), System.Math.Abs(v.y), System.Math.Abs(v.z)); }

	static void Edge(string name, GameObject parent, Vector3 position, Vector3 size, string tag)
	{
		GameObject go = Go(name, parent, position);
		go.tag = tag;
		// The box is centred 0.1 below the edge object and is 0.8 taller than size. It is a
		// trigger, and the tag tells which kind of edge it is.
		Box(go, new Vector3(0, -0.1f, 0), size + new Vector3(0, 0.8f, 0), true);
	}

	static tk2dAnimatedSprite Tk2d(GameObject go, params string[] clips)
	{
		tk2dAnimatedSprite sprite = go.AddComponent<tk2dAnimatedSprite>();
		sprite.clipNames = clips;
		return sprite;
	}

	/// <summary>
	/// tk2dAnimatedSprite.clipId indexes this array, and the screen listing prints the name at that
	/// index.
	/// </summary>
	static readonly string[] MovementNames = {
		"Front-Fall", "Front-Poke", "Front-Shiver", "Front-Swimming", "Front-Tip", "Front-Walk",
		"Back-Fall", "Back-Poke", "Back-Shiver", "Back-Tip", "Back-Walk", "Front-Jumping", "Back-Jumping",
		"Back-Wave", "Back-WaveIntro", "Back-WaveLoop", "Back-WaveOutro"
	};

	static GameObject Penguin(string name, bool macaroni, GameObject splash, GameObject splashAudio)
	{
		GameObject root = new GameObject(name);
		// Only the macaroni penguin gets a PenguinCollider; the rock hopper's m_PenguinCollider
		// stays null.
		PenguinCollider edge = macaroni ? root.AddComponent<PenguinCollider>() : null;
		PenguinControl control = root.AddComponent<PenguinControl>();
		CharacterController controller = root.AddComponent<CharacterController>();
		controller.radius = 0.3f;
		controller.height = 1;
		controller.center = new Vector3(0, 0.5f, 0);
		root.AddComponent<Rigidbody>();
		// Four spawn clips of 0.8 s, with Top-Left-Spawn as the default, and a 0.7 s Dive added to
		// the same Animation.
		Clips(root, 0.8f, "Top-Left-Spawn", "Top-Right-Spawn", "Bottom-Left-Spawn", "Bottom-Right-Spawn");
		root.animation.AddClip("Dive", 0.7f);
		root.AddComponent<AudioSource>();

		GameObject aimer = Go("SpriteAimer", root);
		aimer.AddComponent<CounterRotate>();
		GameObject sprite = Go("Sprite", aimer);
		// The sprite's box holds the penguin's other colliders, so that a tap reaches it first.
		Box(sprite, new Vector3(0, 0.7f, 0), new Vector3(1, 1.4f, 1), false);
		Tk2d(sprite, MovementNames);
		sprite.AddComponent<LockCoordinates>();
		GameObject jump = Go("Jump", root);
		Clips(jump, 1, "Jump");
		// Small solid boxes at half height, 0.3 in front of and 0.3 behind the centre.
		GameObject top = Go("CollisionTop", root, new Vector3(0, 0.5f, 0.3f));
		Box(top, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), false);
		GameObject bottom = Go("CollisionBottom", root, new Vector3(0, 0.5f, -0.3f));
		Box(bottom, Vector3.zero, new Vector3(0.2f, 0.2f, 0.2f), false);
		Box(Go("TriggerBounce", root), new Vector3(0, 0.5f, 0), new Vector3(0.8f, 0.8f, 0.8f), true);

		control.m_PenguinSprite = sprite.transform;
		control.m_PenguinJumpObject = jump;
		control.m_ChirpAudio = new[] { new AudioClip("Chirp1", 0.5f), new AudioClip("Chirp2", 0.5f) };
		control.m_CollisionTop = top;
		control.m_CollisionBottom = bottom;
		control.m_PenguinCollider = edge;
		control.m_SplashPrefab = splash;
		control.m_SplashAudioPrefab = splashAudio;
		return Prefab(root);
	}

	static GameObject ReplayScreen()
	{
		GameObject root = new GameObject("ReplayScreen");
		UIReplayScreen screen = root.AddComponent<UIReplayScreen>();
		screen.m_FinalScoreLabel = Label("FinalScore", root, 512, 520, "0");
		screen.m_BestScoreLabel = Label("BestScore", root, 512, 460, "Best: 0");
		screen.m_NewHighScore = Sprite("NewHighScore", root, 512, 600, "new_high_score").gameObject;
		screen.m_NewHighScoreParticle = Particles("NewHighScoreParticle", root);
		screen.m_NewHighScoreBurstParticle = Particles("NewHighScoreBurstParticle", root);
		screen.m_NewHighScoreTagParticle = Particles("NewHighScoreTagParticle", root);
		screen.m_FacebookContainer = Ui("FacebookContainer", root, 400, 300);
		screen.m_FacebookJiggle = Go("FacebookJiggle", screen.m_FacebookContainer);
		Clips(screen.m_FacebookJiggle, 1, "Jiggle");
		screen.m_TwitterContainer = Ui("TwitterContainer", root, 624, 300);
		screen.m_TwitterJiggle = Go("TwitterJiggle", screen.m_TwitterContainer);
		Clips(screen.m_TwitterJiggle, 1, "Jiggle");
		screen.m_ReplayButton = Button("Replay", root, 512, 200, root, "ReplayButtonPressed");
		// Replay and Restart send the same message.
		screen.m_RestartButton = Button("Restart", root, 300, 200, root, "ReplayButtonPressed");
		screen.m_MenuButton = Button("Menu", root, 724, 200, root, "MenuButtonPressed");
		screen.m_ITunesAd = Sprite("ITunesAd", root, 512, 30, "itunes_ad").gameObject;
		screen.m_CheerPrefab = Sound("CheerAudio", 2);
		return Prefab(root);
	}

	static GameObject Particles(string name, GameObject parent)
	{
		// Every particle effect of the replay screen sits at screen point (512, 600). With
		// playOnAwake on by default, each counts as alive for two seconds from its creation.
		GameObject go = Ui(name, parent, 512, 600);
		go.AddComponent<ParticleSystem>().duration = 2;
		return go;
	}

	static GameObject TutorialScreen()
	{
		GameObject root = new GameObject("TutorialScreen");
		UITutorialScreen screen = root.AddComponent<UITutorialScreen>();
		screen.m_Tutorial = Ui("Tutorial", root, 512, 400);
		screen.m_Tutorial.AddComponent<Renderer>().material = Material("Tutorial");
		screen.m_Tutorials = new[] { Texture("Tutorial1"), Texture("Tutorial2"), Texture("Tutorial3") };
		Button("OK", root, 512, 100, root, "OkayButtonPressed");

		// A second, orthographic camera 50 units above the origin. UIViewport gets the corners of
		// the screen rectangle from (256, 640) to (768, 160).
		GameObject viewport = Go("TutorialCamera", root, new Vector3(0, 50, 0));
		Camera camera = viewport.AddComponent<Camera>();
		camera.orthographic = true;
		UIViewport fit = viewport.AddComponent<UIViewport>();
		fit.topLeft = Ui("TopLeft", root, 256, 640).transform;
		fit.bottomRight = Ui("BottomRight", root, 768, 160).transform;
		return Prefab(root);
	}

	static GameObject MoreAppsScreen()
	{
		// The root is returned without Prefab, because the More Apps level puts it straight into
		// the scene and MainScene prefabs it itself. Its background and image sit at the origin,
		// not at projected interface points.
		GameObject root = new GameObject("MoreAppsScreen");
		UIMoreAppsScreen screen = root.AddComponent<UIMoreAppsScreen>();
		screen.m_Background = Go("Background", root).AddComponent<UISprite>();
		screen.m_Background.spriteName = "more_apps_background";
		screen.m_Texture = Go("Image", root).AddComponent<UITexture>();
		screen.m_Style = new GUIStyle();
		return root;
	}
}
