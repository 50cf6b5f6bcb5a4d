// The prefabs of the Egg, Maki and Ninja trainings and their demos: the slash and hit effects
// they instantiate, and the shadow ninja quads and shuriken of the girl's ninja motion.
using UnityEngine;

public static partial class Prefabs
{
	private static void RegisterNinjutsu()
	{
		// EggMain, MakiMain, MakiDemo, NinjaMain, NinjaDemo: the slash wave toward the target
		EngineHost.Prefabs["Effect/SlashParticle"] = () => Scenes.Effect("SlashParticle", null);
		// EggMain: the hit where an egg breaks
		EngineHost.Prefabs["Effect/Eff_Hit_1bd"] = () => Scenes.Effect("Eff_Hit_1bd", null);
		// GirlMotion: a shadow ninja, "Quad/NinjaQuad0" + Random.Range(1, 6), and the shuriken thrown at it
		for (int n = 1; n <= 5; n++) {
			string name = "NinjaQuad0" + n;
			EngineHost.Prefabs["Quad/" + name] = () => Scenes.Obj(name, null, typeof(MeshRenderer));
		}
		EngineHost.Prefabs["Quad/Shuriken"] = () => Scenes.Obj("Shuriken", null, typeof(MeshRenderer));
	}
}
