// The game's two scenes, built in code as the engine's scene loader would build them from the
// scene files: the objects, tags, colliders and inspector values that the scripts use.
using UnityEngine;

public static class Scenes {
	/// <summary>
	/// With a gap of 4, each 20-high wall is centred 12 from the block's centre. The walls then
	/// cover 2 to 22 above and below, leaving exactly the 4-high Pass box between them.
	/// </summary>
	const float gap = 4;							// height of the gap between a block's walls

	public static void Register() {
		// Scenes take their index from the order of AddScene: Loading is 0 and Game is 1. These
		// are the numbers that Program and the tests pass to Engine.LoadLevel.
		Engine.AddScene("Loading", Loading);
		Engine.AddScene("Game", Game);
	}

	static void Loading() {
		AssetLoadingAsync loader = Make("Loader", null, 0, 0).AddComponent<AssetLoadingAsync>();
		// Engine.LoadLevelAsync looks up the scene index by this name.
		loader.sceneToLoad = "Game";
		loader.loadingSlider = Make("Loading Slider", loader.transform, 0, 0).AddComponent<UISlider>();
	}

	static void Game() {
		// the GUI comes first, so GUIManager.Awake runs before Bee.Awake
		GUIManager gui = Make("GUI Manager", null, 0, 0).AddComponent<GUIManager>();
		gui.adsID = "1000000";
		gui.transitionPanelBlack = Panel("Transition Panel");
		// Panel gives each listed ClickType one child button, which Program.Click can reach only
		// while this panel is active.
		gui.mainMenuPanel = Panel("Main Menu", ClickType.getReady, ClickType.Support, ClickType.LeaderBoard, ClickType.Exit, ClickType.Audio, ClickType.FaceBook, ClickType.GooglePlay);
		gui.inGamePanel = Panel("In Game");
		gui.gameOverPanel = Panel("End Game", ClickType.Retry, ClickType.Submit);
		gui.tapAreaPanel = Panel("Tap Area", ClickType.Flap);
		gui.tapPanel = Panel("Get Ready", ClickType.Start);
		gui.supportPanel = Panel("Support", ClickType.Back);
		gui.score = Label(gui.inGamePanel, "Score");
		gui.endGameScore = Label(gui.gameOverPanel, "End Score");
		gui.endBestScore = Label(gui.gameOverPanel, "Best Score");
		gui.sounds = Make("Sound Icon", gui.mainMenuPanel.transform, 0, 0).AddComponent<UISprite>();
		// This id appears in the line that Social prints when a score is reported, which Job17
		// counts.
		Make("High Score", null, 0, 0).AddComponent<HighScore>().leaderboardID = "best_scores";

		GameObject cameraObject = Make("Main Camera", null, -2, 1, "MainCamera");
		// Make places every object at z 0, so the camera's depth of -10 is set here afterwards.
		// The MainCamera tag is how Camera.main finds this object.
		cameraObject.transform.position = new Vector3(-2, 1, -10);
		cameraObject.AddComponent<Camera>();
		cameraObject.AddComponent<Animation>();
		CameraFollow follow = cameraObject.AddComponent<CameraFollow>();
		Make("Sky", null, 0, 0, "Sky").AddComponent<MeshRenderer>();

		// sky platforms in the order the bee meets them: World0, World2, World1, World0, ...
		GameObject floorBlocks = Make("Floor Blocks", null, 0, 0);
		// The platforms sit 10 apart at x -5, 5 and 15, each 1 wide and 40 high.
		Box(Make("Sky Platform 1", floorBlocks.transform, -5, 0, "World1"), 1, 40);
		Box(Make("Sky Platform 0", floorBlocks.transform, 5, 0, "World0"), 1, 40);
		Box(Make("Sky Platform 2", floorBlocks.transform, 15, 0, "World2"), 1, 40);
		// The floor is 100000 wide and 1 high, 5 below the course.
		Box(Make("Floor", floorBlocks.transform, 0, -5, "Floor"), 100000, 1);

		GameObject dynamicBlocks = Make("Dynamic Blocks", null, 0, 0);
		for(int i = 0; i < 3; i++) {
			// Blocks stand at x 10, 20 and 30, tagged Block0 to Block2. Their parent is at the
			// origin, so local and world positions agree.
			GameObject block = Make("Block " + i, dynamicBlocks.transform, 10 * (i + 1), 0, "Block" + i);
			Box(block, 1, 40);
			Box(Make("Upper Wall", block.transform, 0, gap / 2 + 10, "Wall"), 1, 20);
			Box(Make("Lower Wall", block.transform, 0, -gap / 2 - 10, "Wall"), 1, 20);
			Box(Make("Gap", block.transform, 0, 0, "Pass"), 1, gap);
			// Its Awake runs only after the whole scene is built, when Engine.LoadLevel wakes the
			// active behaviours.
			block.AddComponent<BlockGeneration>();
		}

		GameObject beeObject = Make("Bee", null, 0, 0);
		// The Rigidbody makes the bee's 1 by 1 box count in Engine.Step's contact test, which
		// skips pairs where neither side has one. Block, wall and gap boxes have none.
		beeObject.AddComponent<Rigidbody>();
		Box(beeObject, 1, 1);
		beeObject.AddComponent<AudioSource>();
		// The four parts get only a tag here, with no rigidbody or collider.
		// Death_AddsThePartsPhysicsOnce expects exactly one of each per part after death.
		foreach(string part in new[] { "body", "head", "left_wing", "right_wing" }) Make(part, beeObject.transform, 0, 0, part);
		Bee bee = beeObject.AddComponent<Bee>();
		bee.worldDir = new Vector2(5, 0);
		// Job06 expects the level 2 banner at score 5 and the level 3 banner at 10.
		bee.level2Threshold = 5;
		bee.level3Threshold = 10;
		bee.FloorBlocks = floorBlocks;
		bee.DynamicBlocks = dynamicBlocks;
		bee.MainMenuSet = Make("Main Menu Set", null, 0, 0);
		bee.skyMaterials = new[] { new Material { name = "Day" }, new Material { name = "Sunset" }, new Material { name = "Night" } };
		bee.Flap = new AudioClip { name = "Flap" };
		bee.PointGained = new AudioClip { name = "PointGained" };
		bee.Explosion = Make("Explosion", beeObject.transform, 0, 0).AddComponent<ParticleSystem>();
		bee.WallHit = Make("Wall Hit", beeObject.transform, 0, 0).AddComponent<ParticleSystem>();
		bee.PointGain = Make("Point Gain", beeObject.transform, 0, 0).AddComponent<ParticleSystem>();
		bee.HeightGain = Make("Height Gain", beeObject.transform, 0, 0).AddComponent<ParticleSystem>();
		bee.AtmosphericReentry = Make("Atmospheric Reentry", null, 0, 0);
		bee.Trail = Make("Trail", beeObject.transform, 0, 0);
		bee.level2 = Make("Level 2", null, 0, 0);
		bee.level3 = Make("Level 3", null, 0, 0);
		// Both banners start inactive.
		bee.level2.SetActive(false);
		bee.level3.SetActive(false);
		follow.playerTransform = beeObject.transform;
	}

	static GameObject Make(string name, Transform parent, float x, float y, string tag = "Untagged") {
		GameObject o = new GameObject(name);
		// The parent is set before the local position, so x and y are offsets from the parent. The
		// parent setter's kept world position is overwritten on the next line.
		o.tag = tag;
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, 0);
		return o;
	}

	static void Box(GameObject o, float width, float height) {
		// Only size is set, so the box is centred on its object and 1 deep. Every box here is at z
		// 0, inside the others' depth.
		o.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
	}

	static GameObject Panel(string name, params ClickType[] buttons) {
		GameObject panel = Make(name, null, 0, 0);
		// Buttons are named from the enum, for example "Retry Button".
		foreach(ClickType type in buttons) Make(type + " Button", panel.transform, 0, 0).AddComponent<GUIClickEventReceiver>().clickType = type;
		return panel;
	}

	static UILabel Label(GameObject panel, string name) {
		UILabel label = Make(name, panel.transform, 0, 0).AddComponent<UILabel>();
		// Labels start at "0", the score Job09 expects after a reload.
		label.text = "0";
		return label;
	}
}
