/*
 * Does the engine host's part: starts the game as Unity would (resources, the persistent Global
 * object, the scene builders, the "MainMenu" scene), turns typed commands into input, taps and
 * clicks, runs the frames, and prints what the screen shows.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Drives the game from text. Start builds and loads the first scene, and Run applies one command,
/// lets time pass, then prints Screen.
/// </summary>
public static class Host
{
	// One move of the hero takes a third of a second; a key press waits this long for it.
	private const float MoveSeconds = 0.4f;
	/// <summary>
	/// Popups already printed. HashSet.Add returns false on a second sighting, so each popup is
	/// printed once.
	/// </summary>
	private static HashSet<PopUpInformation> shownPopups = new HashSet<PopUpInformation>();

	/// <summary>
	/// Set by the scene builders registered in Start. Screen reads it to decide whether to draw the
	/// HUD line and map.
	/// </summary>
	public static string Scene { get; private set; }

	public static void Start(string saveFolder, SystemLanguage language, string leaderboardUrl, string scene = "MainMenu")
	{
		// Resets the engine and the game's statics so a second Start begins fresh: level 0, spawn
		// point "in", no save to load, empty nick, and no reminder delay.
		Engine.Reset();
		Application.persistentDataPath = saveFolder;
		System.IO.Directory.CreateDirectory(saveFolder);
		Application.systemLanguage = language;
		GameController.levelToLoad = 0;
		GameController.spawnPoint = "in";
		GameController.LoadGame = false;
		GameController.userNick = string.Empty;
		RemindWindow.TimeToNextRemind = 0;
		// Assets come before the scene builders and Global, which read them.
		Assets.Register();
		Engine.scenes["MainMenu"] = () => { Scene = "MainMenu"; MainMenuScene.Build(); };
		Engine.scenes["Gameplay"] = () => { Scene = "Gameplay"; GameplayScene.Build(); };
		Engine.scenes["AdsExample"] = () => { Scene = "AdsExample"; MainMenuScene.BuildAdsExample(); };
		// Global is built before any scene because MainMenuScene.Build reads
		// Global.instance.leaderboard.
		Engine.Build(() => MainMenuScene.CreateGlobal(leaderboardUrl));
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		Engine.LoadPendingScene();
		Engine.Frame();
	}

	public const string Commands = "up|down|left|right [N], hold up|down|left|right SECONDS, click BUTTON [N], type FIELD TEXT, tap CONTROL, menu, wait SECONDS, show, pause, quit";

	/// <summary>Carries out one typed command; false when the game should end.</summary>
	public static bool Run(string line)
	{
		// Splits into at most three words, so the third keeps its spaces: "type Nick two words"
		// gives the field Nick and the text "two words".
		var words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		// A blank line prints nothing and keeps the game running.
		if (words.Length == 0) return true;
		string argument = words.Length > 1 ? words[1] : null;
		switch (words[0].ToLowerInvariant())
		{
			case "up":
			case "down":
			case "left":
			case "right":
				// Each step is a full Hold, e.g. "up 3" presses UpArrow three times, with
				// MoveSeconds of waiting after each.
				for (int i = 0; i < (argument == null ? 1 : int.Parse(argument)); i++) Hold(words[0], 0f);
				break;
			case "hold":
				// Needs both a direction and seconds, e.g. "hold left 1.5".
				Hold(argument, float.Parse(words[2], CultureInfo.InvariantCulture));
				break;
			case "click":
				// The optional third word picks the Nth visible match, counting from 1. For
				// example, "click Back 2" takes the second visible Back button.
				var button = Find<Button>(argument, words.Length > 2 ? int.Parse(words[2]) : 1);
				if (button != null) button.onClick.Invoke();
				// Half a second passes even when nothing was found, so window fades can run.
				Engine.Wait(0.5f);
				break;
			case "type":
				var field = Find<InputField>(argument, 1);
				if (field != null) field.text = words.Length > 2 ? words[2] : string.Empty;
				break;
			case "tap":
				// Matches any Transform by name, visible or not. The control is pressed for
				// exactly one frame.
				var control = Object.FindObjectsOfType<Transform>().FirstOrDefault(t => Named(t, argument));
				if (control == null)
				{
					Console.WriteLine("No control named " + argument);
					break;
				}
				Engine.Press(control.gameObject);
				Engine.Frame();
				Engine.Release();
				Engine.Wait(MoveSeconds);
				break;
			case "menu":
				// The "Menu" button and Escape are both held for one frame, then released.
				Input.Hold("Menu", true);
				Input.Hold(KeyCode.Escape, true);
				Engine.Frame();
				Input.Release();
				Engine.Wait(0.5f);
				break;
			case "wait":
				Engine.Wait(float.Parse(argument, CultureInfo.InvariantCulture));
				break;
			case "pause":
				Engine.Broadcast("OnApplicationPause", true);
				break;
			case "quit":
				Engine.Broadcast("OnApplicationQuit");
				// Quit returns false without printing the screen.
				return false;
			case "show":
				break;
			default:
				Console.WriteLine("Commands: " + Commands);
				// An unknown command prints the command list and skips the screen.
				return true;
		}
		WaitForAnswers();
		Console.Write(Screen());
		// False once the game has asked to quit.
		return !Application.quitRequested;
	}

	// Holds an arrow key for one frame (one step) or for some seconds (walking on).
	private static void Hold(string direction, float seconds)
	{
		// Builds the KeyCode name from the word, e.g. "LEFT" becomes "Left" + "Arrow", which is
		// LeftArrow. An unknown word makes Enum.Parse throw.
		var key = (KeyCode)Enum.Parse(typeof(KeyCode), char.ToUpper(direction[0]) + direction.Substring(1).ToLower() + "Arrow");
		Input.Hold(key, true);
		// At least one frame's time, so a zero duration still counts as one press.
		Engine.Wait(Math.Max(seconds, Time.unscaledDeltaTime));
		Input.Hold(key, false);
		Engine.Wait(MoveSeconds);
	}

	// Answers of the table server come in on the loop; wait a little for those asked for.
	private static void WaitForAnswers()
	{
		// Polls at most 250 times, sleeping 20 ms each (about five seconds), running a frame each
		// time. It stops as soon as nothing is waiting.
		for (int i = 0; i < 250 && Engine.Waiting; i++)
		{
			System.Threading.Thread.Sleep(20);
			Engine.Frame();
		}
	}

	private static bool Named(Component c, string name) { return string.Equals(c.name, name, StringComparison.OrdinalIgnoreCase); }

	private static T Find<T>(string name, int index) where T : Component
	{
		// Takes only visible matches, then skips index - 1 of them.
		var found = Object.FindObjectsOfType<T>().Where(c => Named(c, name) && Visible(c.transform)).Skip(index - 1).FirstOrDefault();
		if (found == null) Console.WriteLine("Nothing named " + name + " on screen");
		return found;
	}

	// What a closed window holds is off screen or transparent.
	public static bool Visible(Transform t)
	{
		// Walks from the object up through every parent. Any hidden ancestor hides it.
		for (; t != null; t = t.parent)
		{
			var window = t.GetComponent<GameWindow>();
			var group = t.GetComponent<CanvasGroup>();
			// A NewRecordWindow counts as off screen once its x reaches 20.
			bool away = t.GetComponent<NewRecordWindow>() != null && t.position.x >= 20f;
			if (!t.gameObject.activeInHierarchy || away || window != null && !window.isShowed || group != null && group.alpha <= 0f) return false;
		}
		return true;
	}

	public static string Screen()
	{
		var screen = new StringBuilder();
		var player = GameObject.FindWithTag("Player");
		if (Scene == "Gameplay" && player != null)
		{
			var hud = Object.FindObjectOfType<HudController>();
			// The level shown is GameController.levelToLoad. The numbers come from the HUD's text
			// fields.
			screen.AppendLine(string.Format("== Level {0} | Health {1} Attack {2} Defense {3} Gold {4} Experience {5} | Keys green {6} blue {7} silver {8}",
				GameController.levelToLoad, hud.health.text, hud.attack.text, hud.defense.text, hud.gold.text, hud.experience.text, hud.greenKeys.text, hud.blueKeys.text, hud.silverKeys.text));
			screen.Append(MapView(Object.FindObjectOfType<Map>(), player.transform.position));
		}
		foreach (var popup in Object.FindObjectsOfType<PopUpInformation>().Where(p => shownPopups.Add(p)))
		{
			// The icon's sprite name is added only when a sprite is set and the icon is not fully
			// transparent.
			screen.AppendLine("   popup: " + popup.valueText.text + (popup.itemIcon.sprite != null && popup.itemIcon.color.a > 0 ? " " + popup.itemIcon.sprite.name : ""));
		}
		// Windows are GameWindow, MenuWindow, NewRecordWindow and CrossPromotion objects, plus the
		// delete-save screen. The whole Canvas counts only in the ads example scene.
		var windows = Object.FindObjectsOfType<Transform>().Where(t => (t.GetComponent<GameWindow>() != null || t.GetComponent<MenuWindow>() != null || t.name == "DeleteSaveScreen" || t.GetComponent<NewRecordWindow>() != null || t.GetComponent<Marketing.CrossPromotion>() != null || t.name == "Canvas" && Scene == "AdsExample") && Visible(t));
		foreach (var window in windows)
		{
			screen.AppendLine("[" + window.name + "] " + string.Join("  ", Describe(window).Where(s => s != "")));
		}
		return screen.ToString();
	}

	private static IEnumerable<string> Describe(Transform window)
	{
		// Buttons are shown as <name contents>, Text as its text, and fields as name: [text]. A
		// bare image shows its sprite name, and anything else is searched further down.
		foreach (Transform child in window)
		{
			// The delete-save screen is skipped here because Screen lists it as its own window.
			if (!child.gameObject.activeInHierarchy || child.name == "DeleteSaveScreen") continue;
			var image = child.GetComponent<Image>();
			string picture = image != null && image.sprite != null ? "(" + image.sprite.name + ")" : "";
			if (child.GetComponent<Button>() != null) yield return "<" + child.name + string.Concat(Describe(child).Prepend(picture).Where(s => s != "").Select(s => " " + s)) + ">";
			else if (child.GetComponent<Text>() != null) yield return child.GetComponent<Text>().text;
			else if (child.GetComponent<InputField>() != null) yield return child.name + ": [" + child.GetComponent<InputField>().text + "]";
			else if (picture != "") yield return picture;
			else foreach (var line in Describe(child)) yield return line;
		}
	}

	// The level as the camera would show it: # wall, @ hero, k key, D door, i item, e enemy,
	// ^ stairs up, v stairs down, M merchant.
	private static string MapView(Map map, Vector3 hero)
	{
		var view = new StringBuilder();
		// Rows run top to bottom, and the hero's y is negated. A hero at (3, -2) is drawn in row
		// 2, column 3.
		for (int y = 0; y < map.height; y++)
		{
			view.Append("   ");
			for (int x = 0; x < map.width; x++)
			{
				var thing = map.GetObject(new Vector2(x, y));
				// Walls and floor come first. A map object on the cell replaces them, and the hero
				// replaces both.
				char c = map.walls[x, y] ? '#' : '.';
				if (thing != null)
				{
					switch (thing.tag)
					{
						case "Key": c = 'k'; break;
						// An open door is drawn as '/', a closed one as 'D'.
						case "Door": c = thing.GetComponent<Door>().IsOpen ? '/' : 'D'; break;
						case "Inventory": c = 'i'; break;
						case "Enemy": c = 'e'; break;
						case "StairsUp": c = '^'; break;
						case "StairsDown": c = 'v'; break;
						case "Merchant": c = 'M'; break;
					}
				}
				if (Math.Round(hero.x) == x && Math.Round(-hero.y) == y) c = '@';
				view.Append(c);
			}
			view.AppendLine();
		}
		return view.ToString();
	}
}
