// The prefabs of the Build and Zombie trainings and the Taki demo: the build time slider and the
// hit, water and impact effects.
using UnityEngine;

public static partial class Prefabs
{
	private static void RegisterBuild()
	{
		// BuildMain, BuildDemo: the time left to strike, and the hit where a plate breaks
		EngineHost.Prefabs["BuildTimeSlider"] = BuildTimeSlider;
		EngineHost.Prefabs["Effect/Eff_Hit_5"] = () => Scenes.Effect("Eff_Hit_5", null);
		// TakiDemo: the splash of a caught drop, and the finisher's impact
		EngineHost.Prefabs["Effect/Eff_Water_2"] = () => Scenes.Effect("Eff_Water_2", null);
		EngineHost.Prefabs["Effect/Eff_Impact_01"] = () => Scenes.Effect("Eff_Impact_01", null);
	}

	/// <summary>The build time slider: a UISlider with BuildTimeSlider, and its Background and Foreground sprites.</summary>
	private static GameObject BuildTimeSlider()
	{
		GameObject root = Scenes.Obj("BuildTimeSlider", null, typeof(UISlider), typeof(BuildTimeSlider));
		Scenes.Sprite("Background", root);
		Scenes.Sprite("Foreground", root);
		return root;
	}
}
