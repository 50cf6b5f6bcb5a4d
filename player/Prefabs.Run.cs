// The prefabs of the Run training and its demo (RunMain, RunDemo): the speed gauge and the
// smoke of a taken mark.
using UnityEngine;

public static partial class Prefabs
{
	private static void RegisterRun()
	{
		EngineHost.Prefabs["DashSlider"] = DashSlider;
		EngineHost.Prefabs["Effect/Eff_Smoke03"] = () => Scenes.Effect("Eff_Smoke03", null);
	}

	/// <summary>The speed gauge: DashSlider finds its children "Gauge" (fillAmount) and "Dash".</summary>
	private static GameObject DashSlider()
	{
		GameObject root = Scenes.Obj("DashSlider", null, typeof(DashSlider));
		Scenes.Sprite("Gauge", root);
		Scenes.Sprite("Dash", root);
		return root;
	}
}
