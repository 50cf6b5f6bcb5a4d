// The prefabs that the menu scene instantiates.
using UnityEngine;

public static partial class Prefabs
{
	private static void RegisterMenu()
	{
		EngineHost.Prefabs["Effect/Eff_Unlock"] = EffUnlock;
		// GirlMotion's actions: the smoke of a warp or a sleep, the tornado of the secret art
		EngineHost.Prefabs["Effect/Eff_Smoke01"] = () => Scenes.Effect("Eff_Smoke01", null);
		EngineHost.Prefabs["Effect/Eff_Smoke02"] = () => Scenes.Effect("Eff_Smoke02", null);
		EngineHost.Prefabs["Effect/Eff_Tornado1b"] = () => Scenes.Effect("Eff_Tornado1b", null);
	}

	/// <summary>The particles of a training's unlock, with the renderer whose material TrainingIcon puts in front.</summary>
	private static GameObject EffUnlock()
	{
		GameObject effect = Scenes.Effect("Eff_Unlock", null);
		effect.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive")) { name = "Eff_Unlock" };
		return effect;
	}
}
