// One test for each job in ../shared/JOBS.md, on the example's own scenes, then the rules the
// jobs rest on. The scripts keep static state, so the tests run one after another.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnionAssets.FLE;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the scene it needs with Engine.LoadLevel and drives it with Engine.Step and
/// Program.Click. It then checks objects, PlayerPrefs and the printed lines.
/// </summary>
public class JobTests {
	/// <summary>
	/// Console.SetOut sends every printed line here, and Count reads them.
	/// </summary>
	readonly StringWriter output = new StringWriter();	// what a player would see or hear

	/// <summary>
	/// Register appends to the scene list, so it runs once for the class, which keeps Loading at
	/// index 0 and Game at 1.
	/// </summary>
	static JobTests() { Scenes.Register(); }

	/// <summary>
	/// xUnit makes a new instance for each test, so this runs before every test. It resets the
	/// saved prefs, the volume and the quit flag left by an earlier one.
	/// </summary>
	public JobTests() {
		PlayerPrefs.DeleteAll();
		AudioListener.volume = 1;
		Engine.quit = false;
		// billing starts anew, as in a new run of the app
		foreach(FieldInfo f in typeof(GameBillingManager).GetFields(BindingFlags.NonPublic | BindingFlags.Static)) f.SetValue(null, f.FieldType == typeof(bool) ? (object)false : null);
		// A new manager drops the listeners, paid SKUs, products and purchases of earlier tests.
		AndroidInAppPurchaseManager.instance = new AndroidInAppPurchaseManager();
		Console.SetOut(output);
	}

	static GUIManager Gui { get { return GUIManager.instance; } }
	static Transform BeeAt { get { return Bee.instance.transform; } }
	static GameObject Tagged(string tag) { return GameObject.FindGameObjectWithTag(tag); }
	/// <summary>
	/// This finds the first direct child of the tagged object with the given tag, and throws if
	/// there is none. For Block0 and "Wall" that is the Upper Wall, which is made first.
	/// </summary>
	static GameObject Child(string blockTag, string tag) { return Tagged(blockTag).transform.Cast<Transform>().First(t => t.CompareTag(tag)).gameObject; }

	static void Steps(int count) { for(int i = 0; i < count; i++) Engine.Step(); }

	/// <summary>
	/// Clicks getReady then Start, asserting that each button was on screen.
	/// </summary>
	static void Play() {
		Engine.LoadLevel(1);
		Assert.True(Program.Click("getReady"));
		Assert.True(Program.Click("Start"));
	}

	// the bee is put into a trigger for one step, then back where it started
	static void Enter(GameObject target) {
		// The step at the target gives one OnTriggerEnter. The step back at the origin ends that
		// contact, so a later Enter on the same target counts again.
		BeeAt.position = target.transform.position;
		Engine.Step();
		BeeAt.position = new Vector3(0, 0, 0);
		Engine.Step();
	}

	static void Crash() {
		// One step on the upper wall of Block0 ends the round.
		BeeAt.position = Child("Block0", "Wall").transform.position;
		Engine.Step();
	}

	/// <summary>
	/// Counts whole printed lines equal to the text after trimming, so a trailing carriage return
	/// does not matter.
	/// </summary>
	int Count(string line) { return output.ToString().Split('\n').Count(l => l.Trim() == line); }

	[Fact]
	public void Job01_LoadingSceneFollowsProgressThenGameReplacesIt() {
		// Engine.Step raises the load's progress by 0.25 a step, so after four steps it reaches 1.
		// The operation is then done, and Game loads at the end of that same step, clearing the
		// loader.
		Engine.LoadLevel(0);
		UISlider slider = UnityEngine.Object.FindObjectsOfType<UISlider>().Single();
		Steps(2);
		Assert.Equal(0.25f, slider.value);
		Steps(2);
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Empty(UnityEngine.Object.FindObjectsOfType<AssetLoadingAsync>());
	}

	[Fact]
	public void Job02_MainMenuAtLoad() {
		// Both are set before the load. The icon must read muted, the load must reset adCount 5 to
		// 0, and one ad must print on the first step.
		AudioListener.volume = 0;
		PlayerPrefs.SetInt("adCount", 5);
		Engine.LoadLevel(1);
		Assert.True(Gui.mainMenuPanel.activeSelf && Gui.transitionPanelBlack.activeSelf);
		Assert.False(Gui.tapPanel.activeSelf || Gui.tapAreaPanel.activeSelf || Gui.inGamePanel.activeSelf || Gui.gameOverPanel.activeSelf || Gui.supportPanel.activeSelf);
		Assert.Equal("soundsoff", Gui.sounds.spriteName);
		Assert.Contains(Tagged("Sky").GetComponent<MeshRenderer>().material, Bee.instance.skyMaterials);
		Assert.True(Bee.instance.MainMenuSet.activeSelf);
		Assert.True(Camera.main.GetComponent<Animation>().enabled);
		Assert.False(Camera.main.GetComponent<CameraFollow>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("adCount"));
		Engine.Step();
		Assert.Equal(1, Count("ad shown"));
	}

	[Fact]
	public void Job03_GetReadyShowsTheTapPanel() {
		Engine.LoadLevel(1);
		// Start lives on the Get Ready panel, which is inactive at load, so it cannot be clicked
		// yet.
		Assert.False(Program.Click("Start"));
		Assert.True(Program.Click("getReady"));
		Assert.True(Gui.tapPanel.activeSelf);
		Assert.False(Gui.mainMenuPanel.activeSelf);
	}

	[Fact]
	public void Job04_StartMakesTheBeeFallAndTheCourseScroll() {
		Play();
		float floorX = Bee.instance.FloorBlocks.transform.position.x, blocksX = Bee.instance.DynamicBlocks.transform.position.x;
		// Over ten steps the bee must fall below its start, and both the floor and block groups
		// must move to lower x.
		Steps(10);
		Assert.True(BeeAt.position.y < 0);
		Assert.True(Bee.instance.FloorBlocks.transform.position.x < floorX && Bee.instance.DynamicBlocks.transform.position.x < blocksX);
		Assert.True(Camera.main.GetComponent<CameraFollow>().enabled);
		Assert.True(Gui.inGamePanel.activeSelf && Gui.tapAreaPanel.activeSelf);
		Assert.False(Bee.instance.MainMenuSet.activeSelf || Gui.tapPanel.activeSelf);
	}

	[Fact]
	public void Job05_FlapLiftsTheBee() {
		Play();
		Steps(5);
		float y = BeeAt.position.y;
		Assert.True(Program.Click("Flap"));
		Steps(5);
		Assert.True(BeeAt.position.y > y);
		Assert.Equal(1, Count("sound: Flap"));
	}

	[Fact]
	public void Flap_IsIgnoredBeforeStartAndAfterTheEndScreen() {
		Engine.LoadLevel(1);
		// A flap before Start, and one after the end screen, must make no Flap sound. By the end
		// screen the Flap button is no longer on screen.
		Bee.instance.FlapUp();
		Assert.True(Program.Click("getReady") && Program.Click("Start"));
		Steps(5);
		Assert.True(BeeAt.position.y < 0);
		Crash();
		Steps(100);
		Bee.instance.FlapUp();
		Assert.False(Program.Click("Flap"));
		Assert.Equal(0, Count("sound: Flap"));
	}

	[Fact]
	public void Job06_GapScoresAndLevelBannersShowOnTheExactThreshold() {
		Play();
		// Each Enter on Block0's gap scores one: 1 here, 4 after the loop, and 5 on the next.
		// Score 5 equals level2Threshold and shows the level 2 banner.
		Enter(Child("Block0", "Pass"));
		Assert.Equal("1", Gui.score.text);
		Assert.Equal(1, Count("sound: PointGained"));
		Assert.Equal(50, Bee.instance.PointGain.particleCount);
		for(int i = 0; i < 3; i++) Enter(Child("Block0", "Pass"));
		Assert.False(Bee.instance.level2.activeSelf);
		Enter(Child("Block0", "Pass"));
		Assert.True(Bee.instance.level2.activeSelf);
		Bee.instance.disableLevelTexts(2);
		Assert.False(Bee.instance.level2.activeSelf);
		// Four more make 9, with no banner, and the next makes 10, which is level3Threshold.
		for(int i = 0; i < 4; i++) Enter(Child("Block0", "Pass"));
		Assert.False(Bee.instance.level2.activeSelf || Bee.instance.level3.activeSelf);
		Enter(Child("Block0", "Pass"));
		Assert.True(Bee.instance.level3.activeSelf);
		Bee.instance.disableLevelTexts(3);
		Assert.False(Bee.instance.level3.activeSelf);
	}

	[Fact]
	public void Job07_TouchedBlocksAndPlatformsMoveTheOnesBehindAhead() {
		Play();
		float x2 = Tagged("Block2").transform.position.x;
		// Touching Block0 does not move Block2 ahead. Block2 only scrolls 0.2 over the two steps
		// of Enter.
		Enter(Tagged("Block0"));
		Assert.Equal(x2 - 0.2f, Tagged("Block2").transform.position.x, 3);
		// Touching pair[0] moves pair[1] 30 ahead, less the 0.2 scrolled during Enter, giving
		// 29.8. A moved block also gets a new height between 0 and 2.
		foreach(string[] pair in new[] { new[] { "Block1", "Block0" }, new[] { "Block2", "Block1" }, new[] { "Block0", "Block2" }, new[] { "World0", "World1" }, new[] { "World1", "World2" }, new[] { "World2", "World0" } }) {
			Transform moved = Tagged(pair[1]).transform;
			float x = moved.position.x;
			Enter(Tagged(pair[0]));
			Assert.Equal(x + 29.8f, moved.position.x, 3);
			if(pair[1].StartsWith("Block")) Assert.InRange(moved.position.y, 0, 2);
		}
		// a block laid at another depth keeps it when it picks a new height
		GameObject lane = new GameObject("Block");
		lane.transform.position = new Vector3(40, 0, 3);
		BlockGeneration block = lane.AddComponent<BlockGeneration>();
		// Awake is sent by hand because Engine.LoadLevel wakes only the objects built with the
		// scene.
		lane.SendMessage("Awake");
		block.setNewPosition();
		Assert.Equal(3, lane.transform.position.z);
	}

	// how far the block travels, up or down, in ten steps, the bee held where it started
	static float Travel(Transform block) {
		// The bee is put back at the origin before each step, so it neither falls away nor touches
		// a block while the travel is summed.
		float travel = 0;
		for(int i = 0; i < 10; i++) {
			float y = block.position.y;
			BeeAt.position = new Vector3(0, 0, 0);
			Engine.Step();
			travel += Math.Abs(block.position.y - y);
		}
		return travel;
	}

	[Fact]
	public void Blocks_MovedAboveAThresholdBounceAtItsSpeed() {
		Play();
		for(int i = 0; i < 6; i++) Enter(Child("Block0", "Pass"));
		Enter(Child("Block1", "Pass"));			// moves Block0 at score 6: Level Two
		// Block2 has not been moved since Play, so it does not travel.
		Assert.Equal(0, Travel(Tagged("Block2").transform));
		// A Level Two block travels 0.2 over ten steps, which is 0.02 a step. A Level Three block
		// below doubles that to 0.4.
		Assert.Equal(0.2f, Travel(Tagged("Block0").transform), 3);
		for(int i = 0; i < 4; i++) Enter(Child("Block0", "Pass"));
		Enter(Child("Block2", "Pass"));			// moves Block1 at score 11: Level Three
		Transform levelThree = Tagged("Block1").transform;
		Assert.Equal(0.4f, Travel(levelThree), 3);
		Steps(200);
		// After 200 more steps the block is still within 0 to 2, with 0.05 to spare, so it turned
		// back at both ends.
		Assert.InRange(levelThree.position.y, -0.05f, 2.05f);
	}

	[Fact]
	public void Job08_CrashBreaksTheBeeAndShowsTheEndScreenAfterTwoSeconds() {
		Play();
		Enter(Child("Block0", "Pass"));
		Crash();
		Assert.True(Bee.instance.WallHit.isPlaying && Bee.instance.Explosion.isPlaying);
		GameObject body = Tagged("body");
		float y = body.transform.position.y;
		// The end screen waits 2 seconds, which is 100 steps of 0.02. The 99 steps after the crash
		// step leave it hidden, and the hundredth shows it. Meanwhile the body falls.
		Steps(99);
		Assert.False(Gui.gameOverPanel.activeSelf);
		Assert.True(body.transform.position.y < y);
		Engine.Step();
		Assert.True(Gui.gameOverPanel.activeSelf);
		Assert.Equal("1", Gui.endGameScore.text);
		Assert.Equal("1", Gui.endBestScore.text);
		Assert.Equal(1, PlayerPrefs.GetInt("Best"));
		Assert.Equal(1, PlayerPrefs.GetInt("adCount"));		// one crash counts one round
	}

	[Fact]
	public void Death_AddsThePartsPhysicsOnce() {
		Play();
		Crash();
		// A second Death call must not add a second Rigidbody or BoxCollider to any part.
		Bee.instance.Death();
		foreach(string part in new[] { "body", "head", "left_wing", "right_wing" }) {
			Assert.Single(UnityEngine.Object.FindObjectsOfType<Rigidbody>(), r => r.CompareTag(part));
			Assert.Single(UnityEngine.Object.FindObjectsOfType<BoxCollider>(), c => c.CompareTag(part));
		}
	}

	[Fact]
	public void Job09_RetryReloadsAndKeepsBestAndRoundCount() {
		Play();
		Enter(Child("Block0", "Pass"));
		Crash();
		Steps(100);
		GUIManager before = Gui;
		// The load that Retry asks for waits until the end of the next step. After that step
		// GUIManager.instance is a new object.
		Assert.True(Program.Click("Retry"));
		Engine.Step();
		Assert.NotSame(before, Gui);
		Assert.True(Gui.mainMenuPanel.activeSelf);
		Assert.Equal("0", Gui.score.text);
		// PlayerPrefs outlive the reload, so Best and adCount stay at 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Best"));
		Assert.Equal(1, PlayerPrefs.GetInt("adCount"));
	}

	[Fact]
	public void Job10_FifthRoundShowsOneAd() {
		// With adCount at 4 this is the fifth round. No ad prints in the 99 steps after the crash,
		// one prints within the next 10, and the counter returns to 0.
		PlayerPrefs.SetInt("adCount", 4);
		Play();
		Crash();
		Steps(99);
		Assert.Equal(0, Count("ad shown"));
		Steps(10);
		Assert.Equal(1, Count("ad shown"));
		Assert.Equal(0, PlayerPrefs.GetInt("adCount"));
	}

	[Fact]
	public void Ads_RoundOfTwentyQueuesOne_StartWithdrawsOne_AdsFreeShowsNone() {
		Play();
		// A round of 20 points shows one ad at its end. After that, neither Start with adCount 5
		// nor a load with ads-free on prints another.
		for(int i = 0; i < 20; i++) Enter(Child("Block0", "Pass"));
		Crash();
		Steps(100);
		Assert.Equal(1, Count("ad shown"));
		PlayerPrefs.SetInt("adCount", 5);
		Play();
		Engine.Step();
		Assert.Equal(1, Count("ad shown"));
		PlayerPrefs.SetInt("adCount", 5);
		GameData.EnableAdsFree();
		Engine.LoadLevel(1);
		Engine.Step();
		Assert.Equal(1, Count("ad shown"));
	}

	[Fact]
	public void Job11_SupportScreenSetsBillingUpOnce() {
		Engine.LoadLevel(1);
		// Opening Support sets billing up. Going Back and opening Support again must not add the
		// four products a second time.
		Assert.True(Program.Click("Support"));
		Assert.True(Gui.supportPanel.activeSelf);
		Assert.False(Gui.mainMenuPanel.activeSelf);
		Assert.True(GameBillingManager.isInited);
		Assert.False(GameData.IsAdsFreePurchased);
		Assert.True(Program.Click("Back") && Program.Click("Support"));
		Assert.Equal(new[] { GameBillingManager.AD_FREE1, GameBillingManager.AD_FREE2, GameBillingManager.AD_FREE3, GameBillingManager.AD_FREE4 },
			AndroidInAppPurchaseManager.instance.inventory.products.Select(p => p.SKU));
	}

	[Fact]
	public void Billing_OwnedProductAtStoreLoadRestoresAdsFree() {
		// The SKU is owned before the game loads. The load alone does not restore ads-free, but
		// the store load on opening Support does.
		AndroidInAppPurchaseManager.instance.markAsPaid(GameBillingManager.AD_FREE2);
		AndroidInAppPurchaseManager.instance.purchase(GameBillingManager.AD_FREE2);
		Engine.LoadLevel(1);
		Assert.False(GameData.IsAdsFreePurchased);
		Assert.True(Program.Click("Support"));
		Assert.True(GameData.IsAdsFreePurchased);
	}

	[Fact]
	public void Job12_OnlyAPaidPurchaseTurnsAdsFreeOn() {
		Engine.LoadLevel(1);
		Assert.True(Program.Click("Support"));
		// AD_FREE1 was never marked paid, so its purchase fails. AD_FREE3 is marked first and
		// turns ads-free on, and consume then removes it from the inventory.
		GameBillingManager.purchase(GameBillingManager.AD_FREE1);
		Assert.False(GameData.IsAdsFreePurchased);
		AndroidInAppPurchaseManager.instance.markAsPaid(GameBillingManager.AD_FREE3);
		GameBillingManager.purchase(GameBillingManager.AD_FREE3);
		Assert.True(GameData.IsAdsFreePurchased);
		GameBillingManager.consume(GameBillingManager.AD_FREE3);
		Assert.False(AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(GameBillingManager.AD_FREE3));
	}

	[Fact]
	public void Job13_AudioTogglesVolumeAndIcon() {
		Engine.LoadLevel(1);
		// The constructor set the volume to 1, so the first click mutes and the second restores.
		Assert.True(Program.Click("Audio"));
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("soundsoff", Gui.sounds.spriteName);
		Assert.True(Program.Click("Audio"));
		Assert.Equal(1, AudioListener.volume);
		Assert.Equal("soundson", Gui.sounds.spriteName);
	}

	[Fact]
	public void Job14_BackReturnsToTheMainMenu() {
		Engine.LoadLevel(1);
		Assert.True(Program.Click("Support") && Program.Click("Back"));
		Assert.True(Gui.mainMenuPanel.activeSelf);
		Assert.False(Gui.supportPanel.activeSelf);
	}

	[Fact]
	public void Job15_ExitQuitsAndSoDoesAnyClickWithEscape() {
		Engine.LoadLevel(1);
		Assert.True(Program.Click("Exit"));
		Assert.True(Engine.quit);
		Engine.quit = false;
		Assert.True(Program.Click("Audio"));
		Assert.False(Engine.quit);
		// Escape stays in keysDown until a step clears it. With no step in between, the Audio
		// click now also quits.
		Engine.keysDown.Add(KeyCode.Escape);
		Assert.True(Program.Click("Audio"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void Job16_PageButtonsOpenTheirUrls() {
		Engine.LoadLevel(1);
		Assert.True(Program.Click("FaceBook") && Program.Click("GooglePlay"));
		Assert.Equal(1, Count("open URL: https://www.facebook.com/ExampleGamesPage"));
		Assert.Equal(1, Count("open URL: https://play.google.com/store/apps/details?id=com.examplegames.MineBirdResurrection"));
	}

	[Fact]
	public void Job17_LeaderboardShowsAndSubmitUploadsTheSavedBest() {
		// Best 7 is saved before a round that scores 0, so the end screen keeps 7 and Submit
		// reports it.
		PlayerPrefs.SetInt("Best", 7);
		Engine.LoadLevel(1);
		Assert.True(Program.Click("LeaderBoard"));
		Assert.Equal(1, Count("leaderboard shown"));
		Assert.True(Program.Click("getReady") && Program.Click("Start"));
		Crash();
		Steps(100);
		Assert.Equal("7", Gui.endBestScore.text);		// a lower score leaves the best
		Assert.True(Program.Click("Submit"));
		Assert.Equal(1, Count("leaderboard best_scores: score 7 reported"));
	}

	[Fact]
	public void Job18_CameraFollowsAltitudeAndKeysSwitchOrthographic() {
		Play();
		// The bee is held at height 15 for 30 steps. By then the camera must have climbed above
		// 13, with its size between 7 and 7.5.
		for(int i = 0; i < 30; i++) {
			BeeAt.position = new Vector3(0, 15, 0);
			Engine.Step();
		}
		Assert.True(Camera.main.transform.position.y > 13);
		Assert.InRange(Camera.main.orthographicSize, 7f, 7.5f);
		// Keys last one step. 2, 5 and D together switch to orthographic, 2 and 5 without D leave
		// it as it is, and all three again switch back.
		Engine.keysDown.UnionWith(new[] { KeyCode.Alpha2, KeyCode.Alpha5, KeyCode.D });
		Engine.Step();
		Assert.True(Camera.main.orthographic);
		Engine.keysDown.UnionWith(new[] { KeyCode.Alpha2, KeyCode.Alpha5 });
		Engine.Step();
		Assert.True(Camera.main.orthographic);
		Engine.keysDown.UnionWith(new[] { KeyCode.Alpha2, KeyCode.Alpha5, KeyCode.D });
		Engine.Step();
		Assert.False(Camera.main.orthographic);
	}
}
