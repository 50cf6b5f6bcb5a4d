using System;
using System.IO;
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
		FreshStatics();
		var output = new StringWriter();
		Program.Run(args, new StringReader(commands), output);
		return output.ToString();
	}

	/// <summary>The engine without the command loop: a scene loaded, output collected.</summary>
	public static StringWriter Load(string scene, string save = null)
	{
		FreshStatics();
		var output = new StringWriter();
		EngineHost.Output = output;
		EngineHost.SavePath = save;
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
				typeof(Singleton<>).MakeGenericType(type).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
			}
		}
		GameDifficulty.NowDifficulty = -1;
		RunTraining.ResetLevel();
	}
}
