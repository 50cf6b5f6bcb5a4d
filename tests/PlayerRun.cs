using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the player in-process: a scene, commands, and what it printed.</summary>
public static class PlayerRun
{
	/// <summary>Runs the player as a fresh start of the game would.</summary>
	public static string Play(string commands, params string[] args)
	{
		return Play(new StringReader(commands), args);
	}

	/// <summary>The same, with the commands read from input as the player reads them.</summary>
	public static string Play(TextReader input, params string[] args)
	{
		// -1, level mode, the value NowDifficulty has at a fresh start.
		return Run(-1, input, args);
	}

	/// <summary>
	/// Plays scene as the menu starts it: the menu sets the difficulty (-1: level mode), then the player enters
	/// the scene through MyNavigater as the menu does (back leads to the title).
	/// </summary>
	public static string FromMenu(int difficulty, string scene, string commands)
	{
		// The added quit ends the player's loop once the commands are done.
		return Run(difficulty, new StringReader(commands + "quit\n"), scene);
	}

	private static string Run(int difficulty, TextReader input, params string[] args)
	{
		// FreshStatics sets NowDifficulty to -1, so the difficulty has to be set after it.
		FreshStatics();
		GameDifficulty.NowDifficulty = difficulty;
		var output = new StringWriter();
		Program.Run(args, input, output);
		return output.ToString();
	}

	/// <summary>A touch at this screen point: down one frame, up the next.</summary>
	public static void Tap(Vector2 position)
	{
		// A frame runs between down and up so the touch is seen held. The last frame handles the
		// release.
		int finger = EngineHost.TouchBegin(position);
		EngineHost.Frame();
		EngineHost.TouchEnd(finger);
		EngineHost.Frame();
	}

	/// <summary>A click on the button as the player's `click` gives it: only when a tap could reach it.</summary>
	public static void Click(string name)
	{
		GameObject button = Program.Find(name);
		Assert.True(button != null && button.activeInHierarchy, name + " is not there to click");
		Collider collider = button.GetComponent<Collider>();
		UIButton uiButton = button.GetComponent<UIButton>();
		// A disabled collider or UIButton fails here, as a tap could not reach the button.
		Assert.True(collider != null && collider.enabled && (uiButton == null || uiButton.isEnabled), name + " is disabled");
		button.SendMessage("OnClick");
		EngineHost.Frame();
	}

	/// <summary>A field of obj by name, public or private, declared on its class or a base class.</summary>
	public static T Field<T>(object obj, string name)
	{
		// Walks the base types, because GetField on a derived type does not return a base class's
		// private fields.
		for (Type type = obj.GetType(); type != null; type = type.BaseType) {
			FieldInfo field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (field != null) {
				return (T)field.GetValue(obj);
			}
		}
		throw new MissingFieldException(obj.GetType().Name, name);
	}

	/// <summary>How many printed lines are this line.</summary>
	public static int Count(string output, string line)
	{
		// Matches whole lines only, trimmed of '\r' and spaces. A sound whose name begins a longer
		// one is not counted for it.
		return output.Split('\n').Count(l => l.Trim() == line);
	}

	/// <summary>The engine without the command loop: a scene loaded, output collected.</summary>
	public static StringWriter Load(string scene, string save = null)
	{
		FreshStatics();
		var output = new StringWriter();
		EngineHost.Output = output;
		EngineHost.SavePath = save;
		// Offline goes back to false, as an earlier test may have left it on.
		EngineHost.Offline = false;
		Scenes.Register();
		Prefabs.Register();
		EngineHost.Reset(0);
		EngineHost.LoadScene(scene);
		return output;
	}

	/// <summary>What a new process would have: the game's singletons and its scene-spanning statics unset.</summary>
	private static void FreshStatics()
	{
		foreach (Type type in typeof(SoundPlayer).Assembly.GetTypes()) {
			if (type.IsClass && !type.IsAbstract && !type.ContainsGenericParameters && type.GetConstructor(Type.EmptyTypes) != null) {
				// Closes Singleton<> over each such type and nulls its static m_instance. The ?.
				// passes over a closed type with no such field.
				typeof(Singleton<>).MakeGenericType(type).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
			}
		}
		GameDifficulty.NowDifficulty = -1;
		RunTraining.ResetLevel();
	}
}
