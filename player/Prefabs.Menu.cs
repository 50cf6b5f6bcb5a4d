// The prefabs that the menu scene instantiates.
using UnityEngine;

public static partial class Prefabs
{
	private static void RegisterMenu()
	{
		EngineHost.Prefabs["Effect/Eff_Unlock"] = EffUnlock;
	}

	/// <summary>The particles of a training's unlock, with the renderer whose material TrainingIcon puts in front.</summary>
	private static GameObject EffUnlock()
	{
		GameObject effect = Scenes.Effect("Eff_Unlock", null);
		effect.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive")) { name = "Eff_Unlock" };
		return effect;
	}
}
