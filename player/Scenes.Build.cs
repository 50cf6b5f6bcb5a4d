// The scenes of the Build and Zombie trainings and their demos, and the Taki and Oke demos: the common
// game scene with each one's atlases, particle objects and opening direction.
using UnityEngine;

public static partial class Scenes
{
	private static void RegisterBuild()
	{
		EngineHost.Scenes["BuildScene"] = BuildScene;
		EngineHost.Scenes["BuildDemo"] = BuildDemoScene;
		EngineHost.Scenes["ZombieScene"] = ZombieScene;
		EngineHost.Scenes["ZombieDemo"] = ZombieDemoScene;
		EngineHost.Scenes["TakiDemo"] = TakiDemoScene;
		EngineHost.Scenes["OkeDemo"] = OkeDemoScene;
	}

	#region Build

	/// <summary>
	/// The building stands on the back panel, whose scale is the camera distance (1.1 - 1.3); the direction
	/// lifts it in and zooms it by the parent between the back panel and its camera.
	/// </summary>
	private static void BuildScene()
	{
		BuildMain main = GameScene<BuildMain>(typeof(BuildDirection), 9);
		main.m_buildAtlas = Atlas("BuildAtlas");
		main.m_backPanel.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
		main.m_directPanel.GetComponent<BuildDirection>().m_allParent = AllParent(main);
	}

	private static void BuildDemoScene()
	{
		BuildDemo demo = GameScene<BuildDemo>(null, 9);
		demo.m_buildAtlas = Atlas("BuildAtlas");
		demo.m_backPanel.transform.localScale = new Vector3(1.3f, 1.3f, 1f);
	}

	/// <summary>A new parent of the back panel under its camera, which an opening direction moves and scales.</summary>
	private static GameObject AllParent(GameMain main)
	{
		GameObject allParent = Obj("AllParent", main.m_backPanel.transform.parent.gameObject);
		main.m_backPanel.transform.parent = allParent.transform;
		return allParent;
	}

	#endregion

	#region Zombie

	/// <summary>The direction pans and zooms over the back panel (by its new parent) and a front panel beside it.</summary>
	private static void ZombieScene()
	{
		ZombieMain main = GameScene<ZombieMain>(typeof(ZombieDirection), 10);
		main.m_milkParticle = Effect("MilkParticle", null);
		main.m_slashParticle = Effect("SlashParticle", null);
		main.m_zombieAtlas = Atlas("ZombieAtlas");
		ZombieDirection direction = main.m_directPanel.GetComponent<ZombieDirection>();
		direction.m_frontObject = Obj("FrontPanel", main.m_backPanel.transform.parent.gameObject, typeof(UIPanel));
		direction.m_allParent = AllParent(main);
	}

	private static void ZombieDemoScene()
	{
		ZombieDemo demo = GameScene<ZombieDemo>(null, 10);
		demo.m_milkParticle = Effect("MilkParticle", null);
		demo.m_slashParticle = Effect("SlashParticle", null);
		demo.m_zombieAtlas = Atlas("ZombieAtlas");
	}

	#endregion

	#region Taki

	/// <summary>The waterfall's three particles fall on the girl (head, left and right).</summary>
	private static void TakiDemoScene()
	{
		TakiDemo demo = GameScene<TakiDemo>(null, 1);
		demo.m_takiAtlas = Atlas("TakiAtlas");
		demo.m_waterAtlas = Atlas("WaterAtlas");
		demo.m_nguiCamera = demo.m_commonPanel.transform.parent.GetComponent<Camera>();
		GameObject particles = Obj("TakiParticles", null);
		demo.m_takiParticles = new GameObject[3];
		for (int i = 0; i < demo.m_takiParticles.Length; ++i) {
			demo.m_takiParticles[i] = Effect("Taki_" + i.ToString("00"), particles);
			demo.m_takiParticles[i].transform.localPosition = new Vector3(-0.5f + 0.5f * i, 12f, 0f);
		}
	}

	#endregion

	#region Oke

	private static void OkeDemoScene()
	{
		OkeDemo demo = GameScene<OkeDemo>(null, 11);
		demo.m_okeAtlas = Atlas("OkeAtlas");
	}

	#endregion
}
