// The scenes of the Run training (RunMain) and its demo (RunDemo): the common training scene,
// plus the course that the back panel scrolls, the scrolling ground and the run's particles.
using UnityEngine;

public static partial class Scenes
{
	private const int RUN_GAME_NO = 6;

	private static void RegisterRun()
	{
		EngineHost.Scenes["RunScene"] = RunScene;
		EngineHost.Scenes["RunDemo"] = RunDemoScene;
	}

	#region RunScene, RunDemo

	private static void RunScene()
	{
		RunMain main = GameScene<RunMain>(typeof(GameDirection), RUN_GAME_NO);
		RunParts parts = RunCourse(main);
		main.m_runAtlas = parts.atlas;
		main.m_frontScrollObjects = parts.frontScrolls;
		main.m_backScrollObjects = parts.backScrolls;
		main.m_dashParticle = parts.dash;
		main.m_lineParticle = parts.line;
		main.m_finisherParticle = parts.finisher;
		main.m_aseParticles = parts.ase;
	}

	private static void RunDemoScene()
	{
		RunDemo main = GameScene<RunDemo>(null, RUN_GAME_NO);
		RunParts parts = RunCourse(main);
		main.m_runAtlas = parts.atlas;
		main.m_frontScrollObjects = parts.frontScrolls;
		main.m_backScrollObjects = parts.backScrolls;
		main.m_dashParticle = parts.dash;
		main.m_lineParticle = parts.line;
		main.m_finisherParticle = parts.finisher;
		main.m_aseParticles = parts.ase;
	}

	/// <summary>What RunMain and RunDemo both reference beyond GameMain's parts.</summary>
	private class RunParts
	{
		public UIAtlas atlas;
		public GameObject[] frontScrolls;
		public GameObject[] backScrolls;
		public ParticleSystem dash;
		public ParticleSystem line;
		public ParticleSystem finisher;
		public ParticleSystem[] ase;
	}

	/// <summary>
	/// The course: the back panel's "BackObject" with "BackScroll" (far scenery) and "FrontScroll"
	/// (lines, cones, boards, the rival), the scrolling ground strips (their localScale.x is the
	/// texture width that the scripts wrap by), the run atlas and the particles.
	/// </summary>
	private static RunParts RunCourse(GameMain main)
	{
		var parts = new RunParts();
		GameObject backObject = Obj("BackObject", main.m_backPanel);
		Obj("BackScroll", backObject);
		Obj("FrontScroll", backObject);

		parts.atlas = Atlas("RunAtlas");

		GameObject ground = Obj("Ground", main.m_backPanel);
		parts.frontScrolls = new[] { Sprite("Road", ground), Sprite("Fence", ground) };
		parts.backScrolls = new[] { Sprite("Mountain", ground) };
		foreach (GameObject scroll in parts.frontScrolls) {
			scroll.transform.localScale = new Vector3(2560f, 256f, 1f);
		}
		parts.backScrolls[0].transform.localScale = new Vector3(2560f, 320f, 1f);

		GameObject effects = Obj("RunEffects", null);
		parts.dash = Effect("Eff_Dash", effects).GetComponent<ParticleSystem>();
		parts.line = Effect("Eff_Line", effects).GetComponent<ParticleSystem>();
		parts.finisher = Effect("Eff_Finisher", effects).GetComponent<ParticleSystem>();
		parts.ase = new[] { Effect("Eff_Ase01", effects).GetComponent<ParticleSystem>(), Effect("Eff_Ase02", effects).GetComponent<ParticleSystem>() };
		return parts;
	}

	#endregion
}
