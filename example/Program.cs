// Example host: does the engine's part for the game's scripts. It loads the Loading scene, then
// reads one command a line from standard input until quit, end of input, or the game quits.
using System;
using System.Linq;
using UnityEngine;

public static class Program {
	/// <summary>
	/// Printed for an empty line or any first word not listed here, including "quit" followed by
	/// more words.
	/// </summary>
	const string commands = "commands: click NAME | key NAME... | step [N] | buy SKU | state | quit";

	public static void Main() {
		Scenes.Register();
		Engine.LoadLevel(0);
		string line;
		// The loop stops once Application.Quit has set Engine.quit, at end of input, or on a line
		// that is "quit" after trimming. A line such as "quit now" reaches Run instead and prints
		// the usage.
		while(!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit") {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			// A failing command prints its message and the loop goes on. Examples are "click" with
			// no name (index out of range) or a key name that KeyCode lacks.
			try {
				Run(words);
			} catch(Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	static void Run(string[] words) {
		switch(words.Length == 0 ? "" : words[0]) {
		case "click":
			if(!Click(words[1])) Console.WriteLine("no " + words[1] + " button on screen");
			break;
		case "key":
			// Each parsed key stays in Engine.keysDown only until the end of the next Engine.Step,
			// so "key Escape" must come before the step or click it is meant for.
			foreach(string key in words.Skip(1)) Engine.keysDown.Add(Enum.Parse<KeyCode>(key));
			break;
		case "step":
			// A count of zero or less runs no step, and stepping stops early once the game quits.
			int count = words.Length > 1 ? int.Parse(words[1]) : 1;
			for(int i = 0; i < count && !Engine.quit; i++) Engine.Step();
			break;
		case "buy":
			GameBillingManager.purchase(words[1]);
			break;
		case "state":
			State();
			break;
		default:
			Console.WriteLine(commands);
			break;
		}
	}

	// an NGUI click on the on-screen button of that click type; false when none is on screen
	public static bool Click(string clickType) {
		// Only components on active objects are searched. The name must equal the enum member
		// exactly, so "Retry" matches but "retry" does not.
		GUIClickEventReceiver button = UnityEngine.Object.FindObjectsOfType<GUIClickEventReceiver>().FirstOrDefault(b => b.clickType.ToString() == clickType);
		if(button == null) return false;
		button.gameObject.SendMessage("OnClick");
		return true;
	}

	static void State() {
		Console.WriteLine("scene: " + Application.loadedLevelName);
		// The lines below read Game-scene objects, which the Loading scene does not have.
		if(Application.loadedLevelName != "Game") return;
		GUIManager gui = GUIManager.instance;
		GameObject[] panels = { gui.transitionPanelBlack, gui.mainMenuPanel, gui.tapPanel, gui.tapAreaPanel, gui.inGamePanel, gui.gameOverPanel, gui.supportPanel };
		Console.WriteLine("panels: " + string.Join(", ", panels.Where(p => p.activeSelf).Select(p => p.name)));
		Console.WriteLine("score " + gui.score.text + ", end score " + gui.endGameScore.text + ", best " + gui.endBestScore.text + ", sound " + gui.sounds.spriteName);
		// FindGameObjectWithTag gives null for a tag with no active object. The
		// NullReferenceException that follows reaches the catch in Main.
		string heights = string.Join(" ", new[] { "Block0", "Block1", "Block2" }.Select(t => GameObject.FindGameObjectWithTag(t).transform.position.y.ToString("F2")));
		Console.WriteLine("bee at " + Bee.instance.transform.position + ", block heights " + heights);
		// DefaultIfEmpty makes the line read "banners: none" when both banners are inactive.
		Console.WriteLine("banners: " + string.Join(", ", new[] { Bee.instance.level2, Bee.instance.level3 }.Where(b => b.activeSelf).Select(b => b.name).DefaultIfEmpty("none")));
		Console.WriteLine("adCount " + PlayerPrefs.GetInt("adCount") + ", Best " + PlayerPrefs.GetInt("Best") + ", adsfree " + PlayerPrefs.GetInt("adsfree"));
	}
}
