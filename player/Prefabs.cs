// The host's part of the prefabs: each path that the code loads with Resources.Load and
// instantiates is built here from only the objects, child names and components that the code
// looks up; an effect is a blank object carrying a ParticleSystem.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Prefabs
{
	/// <summary>Runs every Register... method of the class: one a group of scenes.</summary>
	public static void Register()
	{
		foreach (MethodInfo method in typeof(Prefabs).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)) {
			if (method.Name.StartsWith("Register")) {
				method.Invoke(null, null);
			}
		}
	}

	private static void RegisterTitle()
	{
	}
}
