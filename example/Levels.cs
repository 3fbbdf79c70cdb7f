// Stand-in for the engine's scenes and prefabs: builds the three levels, the prefabs and the Resources asset in code.
using System.Collections.Generic;
using UnityEngine;

public static class Levels
{
	/// <summary>Registers the levels with the engine and puts the AudioManager asset in Resources.</summary>
	public static void Register()
	{
		// Levels are indexed by their place in this list: boot loads level 0, FirstResponse, and
		// Status names the level by this index. Clearing first lets Register run again without
		// adding duplicates.
		Engine.Levels.Clear();
		Engine.Levels.Add(new KeyValuePair<string, System.Action>("FirstResponse", () => Make("FirstResponse").AddComponent<FirstResponse>()));
		Engine.Levels.Add(new KeyValuePair<string, System.Action>("StartMenu", StartMenu));
		Engine.Levels.Add(new KeyValuePair<string, System.Action>("Main", MainLevel));
		// Code that loads this prefab must pass exactly this path to Resources.Load, which gives
		// null for a path not in Assets.
		Resources.Assets["Prefabs/AudioManager"] = AudioManagerPrefab();
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent.transform;
			// A child takes its parent's active flag. Components added later under an inactive
			// prefab root then get no Awake or OnEnable while it is built.
			go.active = parent.active;
		}
		// These are world positions: a child's x, y and z are not offsets from its parent.
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	/// <summary>A root that is built inactive, so its scripts wake only in its copies.</summary>
	static GameObject MakePrefab(string name)
	{
		GameObject go = Make(name);
		// This must come before the first AddComponent. Outside level loading, AddComponent wakes
		// a component at once on an active object in the scene.
		go.active = false;
		return go;
	}

	static GameObject Panel(GameObject manager, string name)
	{
		GameObject panel = Make(name, manager);
		panel.AddComponent<UIPanel>();
		return panel;
	}

	static UIButton Button(GameObject panel, string name, MonoBehaviour script, string method)
	{
		UIButton button = Make(name, panel).AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		// The method is looked up by name when the button is clicked, so this string must match a
		// method of script.
		button.methodToInvoke = method;
		return button;
	}

	static GameObject AudioManagerPrefab()
	{
		GameObject go = MakePrefab("AudioManager");
		go.AddComponent<AudioSource>();
		AudioManager manager = go.AddComponent<AudioManager>();
		manager.ButtonClickSound = new AudioClip("ButtonClick");
		manager.GameOverSound = new AudioClip("GameOver");
		manager.WooshSound = new AudioClip("Woosh");
		manager.IntermezzoSounds = new[] { new AudioClip("Intermezzo1"), new AudioClip("Intermezzo2"), new AudioClip("Intermezzo3") };
		manager.StartGameSounds = new[] { new AudioClip("StartGame1"), new AudioClip("StartGame2") };
		manager.MenuMusic = new AudioClip("MenuMusic");
		manager.GameMusic = new AudioClip("GameMusic");
		manager.SmallStarSound = new AudioClip("SmallStar");
		manager.BigStarSound = new AudioClip("BigStar");
		manager.HelmetCrashSound = new AudioClip("HelmetCrash");
		manager.JetpackSound = new AudioClip("Jetpack");
		Make("JetSoundEmitter", go).AddComponent<AudioSource>().clip = manager.JetpackSound;
		return Engine.Prefab(go);
	}

	static void StartMenu()
	{
		GUIController controller = Make("GUIController").AddComponent<GUIController>();
		GameObject ui = Make("UI");
		controller.PanelManager = ui.AddComponent<UIPanelManager>();
		GameObject main = Panel(ui, "MainMenuPanel");
		// Order matters: indices 2 to 5 are read into the controller below. The menu's left and
		// right indices, 0 and 4, name StartButton and FacebookButton.
		var buttons = new List<UIButton>
		{
			Button(main, "StartButton", controller, "OnStartGame1Click"),
			Button(main, "CreditsButton", controller, "OnCreditsClick"),
			Button(main, "SoundOnButton", controller, "OnSoundToggleClick"),
			Button(main, "SoundOffButton", controller, "OnSoundToggleClick"),
			Button(main, "FacebookButton", controller, "OnFacebookClick"),
			Button(main, "QuitButton", controller, "OnQuitClick"),
			Button(Panel(ui, "ComicPanel"), "PlayButton", controller, "OnStarGame2Click"),
			Button(Panel(ui, "CreditsPanel"), "CreditsCloseButton", controller, "OnCreditsClose")
		};
		Panel(ui, "LoadingPanel");
		controller.SoundToggleOn = buttons[2];
		controller.SoundToggleOff = buttons[3];
		controller.FBButton = buttons[4].gameObject;
		controller.QuitButton = buttons[5].gameObject;

		MenuController menu = Make("MenuController").AddComponent<MenuController>();
		menu.buttons = buttons;
		menu.OnLeftButtonIndex = 0;
		menu.OnRightButtonIndex = 4;

		UITextureSprite logo = Make("Logo").AddComponent<UITextureSprite>();
		// topLeft (0, 1) to bottomRight (0.5, 0.5) spans half the width and half the height, which
		// is the top-left quarter of the texture.
		logo.states[0].spriteFrames = new[] { new CSpriteFrame { topLeft = new Vector2(0, 1), bottomRight = new Vector2(0.5f, 0.5f) } };
		// An x of 400 either way is half of the default 800-pixel screen width.
		Make("AnchorLeft", null, -400, 300).AddComponent<GUIAnchor>().Anchor = GUIAnchor.AnchorPosition.Left;
		Make("AnchorRight", null, 400, 300).AddComponent<GUIAnchor>().Anchor = GUIAnchor.AnchorPosition.Right;
	}

	static void MainLevel()
	{
		GameObject camera = Make("Main Camera", null, 0, 4, 0);
		camera.AddComponent<Camera>();
		CameraControl cameraControl = camera.AddComponent<CameraControl>();
		// This 10 to 30 speed range matches the ones given to FallingUV and FallingCharacter
		// below.
		cameraControl.MinSpeed = 10;
		cameraControl.MaxSpeed = 30;
		cameraControl.MinAngle = 60;
		cameraControl.MaxAngle = 80;

		GameObject root = Make("Game");
		GameObject characterObject = Make("Character", root, 0, 0, 2);
		Character character = characterObject.AddComponent<Character>();
		character.KeyboardRotationSpeed = 360;
		character.KeyboardDamping = 5;
		character.iPhoneRotationSpeed = 200;
		character.ScoresPerMeter = 1;
		character.RocketScoreMultiplier = 3;
		character.RocketSpeedMultiplier = 2;
		character.RocketDurationTime = 3;
		characterObject.AddComponent<Rigidbody>();
		characterObject.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		Make("Maxfile", characterObject).AddComponent<Animation>();

		ObstacleFactory factory = Make("Obstacle Spawner", root, 0, -28, 2).AddComponent<ObstacleFactory>();
		factory.RotationAngles = 8;
		factory.NormalObstacles = new[] { ObstaclePrefab("Blade A"), ObstaclePrefab("Blade B") };
		factory.SpecialObstacles = new[] { ObstaclePrefab("Special Blade") };
		factory.SmallStar = ObstaclePrefab("Small Star");
		factory.BigStar = ObstaclePrefab("Big Star");
		factory.Helmet = ObstaclePrefab("Helmet");
		factory.SpeedUp = ObstaclePrefab("Rocket");
		factory.WooshParent = Make("Wooshes").transform;
		GameObject woosh = MakePrefab("Woosh");
		woosh.tag = "Woosh";
		woosh.AddComponent<Woosh>();
		woosh.AddComponent<BoxCollider>().size = new Vector3(10, 0.5f, 10);
		factory.WooshCollider = Engine.Prefab(woosh);
		// Arguments are positional. For Start they are frequency 1.2, complexity 4, speed 10, 3 to
		// 5 platforms, adjustment 0, limit 1 and path difference 0.
		factory.StartScenario = Rings("Start", Spawntype.Distributed, 1.2f, 4, 10, 3, 5, 0, 1, 0);
		factory.ScenarioPool = new[]
		{
			Rings("Sequential", Spawntype.Sequential, 1f, 4, 12, 3, 5, 0.1f, 0.6f, 0),
			Rings("Pathed", Spawntype.Pathed, 0.8f, 5, 14, 4, 7, 0.05f, 0.5f, 2),
			Rings("Distributed", Spawntype.Distributed, 1f, 4, 12, 3, 6, 0.1f, 0.6f, 0),
			Pickups("Stars", 12),
			Rings("Sequential fast", Spawntype.Sequential, 0.9f, 5, 16, 4, 6, 0.1f, 0.5f, 0),
			Rings("Pathed fast", Spawntype.Pathed, 0.7f, 6, 18, 4, 7, 0.05f, 0.4f, 1),
			Rings("Distributed fast", Spawntype.Distributed, 0.8f, 4, 16, 4, 6, 0.1f, 0.5f, 0),
			Pickups("Pickups", 16)
		};
		// These are four empty slots; nothing in this method fills them.
		factory.Scenarios = new ObstacleFactory.Scenario[4];

		// A y of -30 equals the cloud prefab's StartHeight, and both CloudHeight values are 10.
		GameObject clouds = Make("Clouds", null, 0, -30, 0);
		CloudFactory cloudFactory = clouds.AddComponent<CloudFactory>();
		cloudFactory.CloudHeight = 10;
		GameObject cloudPrefab = MakePrefab("Cloud");
		cloudPrefab.AddComponent<Renderer>();
		Cloud cloud = cloudPrefab.AddComponent<Cloud>();
		cloud.CloudHeight = 10;
		cloud.StartHeight = -30;
		// Alpha runs from 0 to 1, so clouds go from transparent white to opaque white.
		cloud.StartColor = new Color(1, 1, 1, 0);
		cloud.EndSpeed = 0;
		cloud.EndColor = new Color(1, 1, 1, 1);
		cloudFactory.Cloud = Engine.Prefab(cloudPrefab);

		GameObject bigCloud = Make("BigCloud", null, 0, -20, 0);
		Make("Fog", bigCloud).AddComponent<Renderer>();
		bigCloud.AddComponent<BigCloud>();

		GameObject tube = Make("Tube");
		tube.AddComponent<Renderer>();
		FallingUV fallingUV = tube.AddComponent<FallingUV>();
		fallingUV.UvHeight = 0.1f;
		fallingUV.SpeedFade = true;
		fallingUV.MinSpeed = 10;
		fallingUV.MinColor = new Color(0.2f, 0.2f, 0.4f, 1);
		fallingUV.MaxSpeed = 30;
		fallingUV.MaxColor = new Color(0.8f, 0.3f, 0.1f, 1);

		GameObject falling = Make("FallingCharacter");
		Make("Model", falling).AddComponent<Animation>();
		FallingCharacter fallingCharacter = falling.AddComponent<FallingCharacter>();
		fallingCharacter.LowSpeed = 10;
		fallingCharacter.HighSpeed = 30;

		RotationFollow follower = Make("Backdrop").AddComponent<RotationFollow>();
		// The target is the Character object built above in this level.
		follower.Target = characterObject;
		follower.Inertia = 5;
		Make("HowToPlay", null, 0, -5, 2).AddComponent<HowToPlay>();

		GUIController controller = Make("GUIController").AddComponent<GUIController>();
		controller.MainGO = root;
		GameObject ui = Make("UI");
		controller.PanelManager = ui.AddComponent<UIPanelManager>();
		GameObject hud = Panel(ui, "HUDPanel");
		UIButton pause = Button(hud, "PauseButton", controller, "OnPauseClick");
		controller.ScoreText = Make("ScoreText", hud).AddComponent<GUIText>();
		Make("HUDAnchor", hud, 0.9f, 0.9f).AddComponent<GUIAnchorViewportSpace>().Anchor = GUIAnchorViewportSpace.AnchorPosition.Right;
		GameObject ingame = Panel(ui, "IngameMenuPanel");
		GameObject gameOver = Panel(ui, "GameOverMenuPanel");
		// Order matters: indices 3, 4 and 7 are read into the controller below.
		var buttons = new List<UIButton>
		{
			pause,
			Button(ingame, "ResumeButton", controller, "OnResumeClick"),
			Button(ingame, "IngameMenuButton", controller, "OnMenuClick"),
			Button(ingame, "SoundOnButton", controller, "OnSoundToggleClick"),
			Button(ingame, "SoundOffButton", controller, "OnSoundToggleClick"),
			Button(gameOver, "PlayAgainButton", controller, "OnPlayAgainClick"),
			Button(gameOver, "GameOverMenuButton", controller, "OnMenuClick"),
			Button(gameOver, "FacebookButton", controller, "OnFacebookClick"),
			Button(gameOver, "ShareButton", controller, "OnShareClick")
		};
		Make("TxtScore", gameOver).AddComponent<TextMesh>();
		Make("TxtHighscore", gameOver).AddComponent<TextMesh>();
		controller.SoundToggleOn = buttons[3];
		controller.SoundToggleOff = buttons[4];
		controller.FBButton = buttons[7].gameObject;

		MenuController menu = Make("MenuController").AddComponent<MenuController>();
		menu.buttons = buttons;
		// Neither index names a button in the list, unlike the start menu's 0 and 4.
		menu.OnLeftButtonIndex = -1;
		menu.OnRightButtonIndex = -1;
	}

	static GameObject ObstaclePrefab(string name)
	{
		GameObject go = MakePrefab(name);
		go.tag = "Obstacle";
		GameObject model = Make("Model", go);
		model.AddComponent<Renderer>();
		GameObject feedback = Make("Feedback", go);
		feedback.AddComponent<Animation>().clip = "FeedbackAnim";
		ObstacleFeedback obstacleFeedback = go.AddComponent<ObstacleFeedback>();
		// These refer to the prefab's own children and components; Instantiate points them at each
		// copy's counterparts.
		obstacleFeedback.ObstacleModel = model;
		obstacleFeedback.FeedbackModel = feedback;
		obstacleFeedback.ObstacleScript = go.AddComponent<Obstacle>();
		obstacleFeedback.BoxCollider = go.AddComponent<BoxCollider>();
		return Engine.Prefab(go);
	}

	/// <summary>A scenario of generated rings: no fixed platforms.</summary>
	static ObstacleFactory.Scenario Rings(string name, Spawntype type, float frequency, int complexity, float speed, int minPlatforms, int maxPlatforms, float adjustment, float limit, int pathDifference)
	{
		ObstacleFactory.Scenario scenario = new ObstacleFactory.Scenario(name, type, frequency, complexity, speed, minPlatforms, maxPlatforms, adjustment, limit, pathDifference);
		// This is an empty array, not null, so a scenario built here has zero fixed platforms.
		scenario.Platforms = new ObstacleFactory.Platform[0];
		return scenario;
	}

	/// <summary>Fixed rings of pickups; slot 8 is straight ahead of a character that has not turned.</summary>
	static ObstacleFactory.Scenario Pickups(string name, float speed)
	{
		// Frequency is 0.8, complexity 0, there is no platform range, adjustment is 0, limit 0.5
		// and path difference 0. The fixed platforms come from the array below.
		ObstacleFactory.Scenario scenario = new ObstacleFactory.Scenario(name, Spawntype.Fixed, 0.8f, 0, speed, 0, 0, 0, 0.5f, 0);
		scenario.Platforms = new[]
		{
			new ObstacleFactory.Platform { Object1 = ObjectType.SmallStar, Object3 = ObjectType.SmallStar, Object5 = ObjectType.SmallStar, Object8 = ObjectType.SmallStar },
			new ObstacleFactory.Platform { Object4 = ObjectType.Helmet, Object8 = ObjectType.BigStar },
			new ObstacleFactory.Platform { Object2 = ObjectType.NormalBlade, Object6 = ObjectType.NormalBlade, Object8 = ObjectType.SpeedUp },
			new ObstacleFactory.Platform { Object1 = ObjectType.SmallStar, Object4 = ObjectType.SpecialBlade, Object8 = ObjectType.SmallStar }
		};
		return scenario;
	}
}
