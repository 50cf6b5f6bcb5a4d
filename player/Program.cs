// The player: the host's part of Unity for the game's scripts. It loads a scene, then reads
// commands from standard input, one a line (see README), and runs frames, touches and clicks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Returns the exit code from Run: 2 when no scene is named, 1 when the scene fails to load,
	/// and 0 once the command input ends or a quit is read.
	/// </summary>
	public static int Main(string[] args)
	{
		return Run(args, Console.In, Console.Out);
	}

	/// <summary>Runs the player on these arguments, reading commands from input and printing to output.</summary>
	public static int Run(string[] args, TextReader input, TextWriter output)
	{
		// Each flag consumes the argument after it. Any other word is taken as the scene name, so
		// if several bare words are given, the last one wins.
		string save = null, scene = null;
		int seed = 0;
		bool offline = false;
		for (int i = 0; i < args.Length; ++i) {
			switch (args[i]) {
				case "--save": save = args[++i]; break;
				case "--seed": seed = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
				case "--offline": offline = true; break;
				default: scene = args[i]; break;
			}
		}
		if (scene == null) {
			output.WriteLine("usage: player [--save FILE] [--seed N] [--offline] SCENE");
			return 2;
		}

		EngineHost.Output = output;
		EngineHost.SavePath = save;
		EngineHost.Offline = offline;
		// Both tables are filled before the check below, which looks the scene name up in
		// EngineHost.Scenes.
		Scenes.Register();
		Prefabs.Register();
		EngineHost.Reset(seed);
		// TitleScene and any name not registered in EngineHost.Scenes are loaded directly. If
		// LoadScene returns false, the run ends with exit code 1 before any command is read.
		if (scene == "TitleScene" || !EngineHost.Scenes.ContainsKey(scene)) {
			if (!EngineHost.LoadScene(scene)) {
				return 1;
			}
		} else {
			// Any other scene is entered as the game enters one: through MyNavigater's fade, in the first frames.
			MyNavigater.Instance.NextScene(scene);
		}

		// Holds the ids of touches that are still down, and it is kept across commands. "tap" and
		// "touch" add ids, "move" drags only the newest one, and "release" ends every id and
		// clears the list.
		var fingers = new List<int>();
		string line;
		while ((line = input.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with "#" are skipped without running a
			// frame.
			if (words.Length == 0 || words[0].StartsWith("#")) {
				continue;
			}
			try {
				if (!Command(words, fingers)) {
					break;
				}
			} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) {
				EngineHost.Print("error: bad command '" + line + "'");
			}
		}
		output.Flush();
		return 0;
	}

	private static bool Command(string[] words, List<int> fingers)
	{
		// Rejoins the words after the command with single spaces. Names passed to click, show and
		// dialog therefore lose any runs of spaces or tabs.
		string rest = string.Join(" ", words.Skip(1));
		switch (words[0]) {
			case "quit":
				return false;
			case "wait":
				EngineHost.RunFor(Number(words[1]));
				break;
			case "tap":
				// Reads the words as x,y pairs, and an odd trailing word is ignored. For "tap 10
				// 20 30 40", two touches begin in one frame, then both end and a second frame
				// runs.
				for (int i = 1; i + 1 < words.Length; i += 2) {
					fingers.Add(EngineHost.TouchBegin(new Vector2(Number(words[i]), Number(words[i + 1]))));
				}
				EngineHost.Frame();
				Release(fingers);
				break;
			case "touch":
				fingers.Add(EngineHost.TouchBegin(new Vector2(Number(words[1]), Number(words[2]))));
				EngineHost.Frame();
				break;
			case "move":
				// With no finger down, the move is skipped but a frame still runs.
				if (fingers.Count > 0) {
					EngineHost.TouchMove(fingers[fingers.Count - 1], new Vector2(Number(words[1]), Number(words[2])));
				}
				EngineHost.Frame();
				break;
			case "release":
				Release(fingers);
				break;
			case "click":
				Click(rest);
				break;
			case "dialog":
				// Every answer except exactly "no" or "cancel" counts as yes, including an empty
				// answer.
				if (!DialogManager.Answer(rest != "no" && rest != "cancel")) {
					EngineHost.Print("error: no dialog is open");
				}
				EngineHost.Frame();
				break;
			case "show":
				Show(rest);
				break;
			case "save":
				foreach (KeyValuePair<string, string> entry in PlayerPrefs.Entries()) {
					EngineHost.Print(entry.Key + " = " + entry.Value);
				}
				break;
			default:
				EngineHost.Print("error: unknown command '" + words[0] + "'");
				break;
		}
		return true;
	}

	private static float Number(string word)
	{
		// Uses the invariant culture, so "0.5" parses the same under any system locale.
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Ends every held touch, then runs one frame, even when no touch was held.
	/// </summary>
	private static void Release(List<int> fingers)
	{
		foreach (int finger in fingers) {
			EngineHost.TouchEnd(finger);
		}
		fingers.Clear();
		EngineHost.Frame();
	}

	/// <summary>What NGUI does when the button is tapped: OnClick to it, if a tap could reach it (NGUI finds it by its collider).</summary>
	private static void Click(string name)
	{
		GameObject button = Find(name);
		// A missing or inactive object is reported before its collider is checked.
		if (button == null || !button.activeInHierarchy) {
			EngineHost.Print("error: no active object '" + name + "' to click");
			return;
		}
		Collider collider = button.GetComponent<Collider>();
		UIButton uiButton = button.GetComponent<UIButton>();
		// A clickable object needs an enabled collider. A UIButton, if the object has one, must
		// also be enabled.
		if (collider == null || !collider.enabled || (uiButton != null && !uiButton.isEnabled)) {
			EngineHost.Print("error: '" + name + "' is disabled");
			return;
		}
		// DontRequireReceiver means an object with no OnClick handler is not an error. The frame
		// afterwards lets the handler's effects show.
		button.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.Frame();
	}

	private static void Show(string name)
	{
		GameObject obj = Find(name);
		if (obj == null) {
			EngineHost.Print("error: no object '" + name + "'");
			return;
		}
		var text = new StringBuilder();
		text.Append(obj.name).Append(obj.activeInHierarchy ? " active" : " inactive");
		text.Append(" at ").Append(obj.transform.localPosition.ToString());
		// Lists every component on the object by its type name, in the order GetComponents returns
		// them.
		text.Append(" [").Append(string.Join(", ", obj.GetComponents<Component>().Select(c => c.GetType().Name))).Append(']');
		UILabel label = obj.GetComponent<UILabel>();
		if (label != null) {
			text.Append(" text '").Append(label.text).Append('\'');
		}
		UISprite sprite = obj.GetComponent<UISprite>();
		if (sprite != null) {
			text.Append(" sprite '").Append(sprite.spriteName).Append('\'');
		}
		EngineHost.Print(text.ToString());
	}

	/// <summary>An object by a path from a scene root ("Root/Child") or by its name, active ones first.</summary>
	public static GameObject Find(string name)
	{
		// Root entries that are null are dropped before either kind of search.
		List<GameObject> roots = EngineHost.Roots.Where(r => r != null).ToList();
		int slash = name.IndexOf('/');
		// A slash after the first character means a path. Only roots whose name equals the part
		// before the slash are tried, and a miss returns null without falling back to the name
		// search. A name that starts with "/" is searched by its whole string.
		if (slash > 0) {
			foreach (GameObject root in roots.Where(r => r.name == name.Substring(0, slash))) {
				Transform child = root.transform.Find(name.Substring(slash + 1));
				if (child != null) {
					return child.gameObject;
				}
			}
			return null;
		}
		List<GameObject> all = new List<GameObject>();
		foreach (GameObject root in roots) {
			Collect(root.transform, all);
		}
		// OrderBy is stable, so among equally active matches the depth-first order from Collect
		// decides. An active object named "Button" deep in the second root beats an inactive one
		// at the first root.
		return all.Where(o => o.name == name).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
	}

	private static void Collect(Transform node, List<GameObject> all)
	{
		// Adds the node before its children, inactive ones included, so all holds a depth-first
		// pre-order walk.
		all.Add(node.gameObject);
		for (int i = 0; i < node.childCount; ++i) {
			Collect(node.GetChild(i), all);
		}
	}
}
