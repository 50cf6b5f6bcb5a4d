// The scenes of the Egg, Maki and Ninja trainings (EggMain, MakiMain, NinjaMain) and the Maki and
// Ninja demos (MakiDemo, NinjaDemo): the common training scene, plus each game's opening direction
// parts, atlases and particles, and for the Ninja games the room that the second camera looks at.
using UnityEngine;

public static partial class Scenes
{
	// the game numbers (MenuMain.TrainingName's order, the stage numbers the mains use)
	private const int MAKI_GAME_NO = 2;
	private const int NINJA_GAME_NO = 3;
	private const int EGG_GAME_NO = 8;

	/// <summary>
	/// Where the Ninja games' second camera stands in the room: the ninjas stand at x 116 .. 122.4,
	/// z -21 (NinjaObject under the NinjaParent at x 120) behind the doors at z -20.01, all facing -z
	/// (turned 180 degrees), so the camera looks at them from the front, within the 10 units that
	/// NinjaMain casts its touch ray.
	/// </summary>
	public static readonly Vector3 NINJA_CAMERA_POS = new Vector3(120.65f, 0.4f, -13f);

	private static void RegisterNinjutsu()
	{
		EngineHost.Scenes["EggScene"] = EggScene;
		EngineHost.Scenes["MakiScene"] = MakiScene;
		EngineHost.Scenes["MakiDemo"] = MakiDemoScene;
		EngineHost.Scenes["NinjaScene"] = NinjaScene;
		EngineHost.Scenes["NinjaDemo"] = NinjaDemoScene;
	}

	#region EggScene

	private static void EggScene()
	{
		EggMain main = GameScene<EggMain>(typeof(EggDirection), EGG_GAME_NO);
		main.m_eggAtlas = Atlas("EggAtlas");
		main.m_slashParticle = Effect("SlashParticle", null);
		EggDirection direction = main.m_directPanel.GetComponent<EggDirection>();
		direction.m_allParent = Obj("AllParent", main.m_directPanel);
	}

	#endregion

	#region MakiScene, MakiDemo

	private static void MakiScene()
	{
		MakiMain main = GameScene<MakiMain>(typeof(MakiDirection), MAKI_GAME_NO);
		main.m_makiAtlas = Atlas("MakiAtlas");
		main.m_particleObject = Effect("MakiParticle", null);
		main.m_slashParticle = Effect("SlashParticle", null);
		MakiDirection direction = main.m_directPanel.GetComponent<MakiDirection>();
		direction.m_allParent = Obj("AllParent", main.m_directPanel);
		direction.m_frontObject = Obj("FrontObject", main.m_directPanel);
	}

	private static void MakiDemoScene()
	{
		MakiDemo demo = GameScene<MakiDemo>(null, MAKI_GAME_NO);
		demo.m_makiAtlas = Atlas("MakiAtlas");
		demo.m_particleObject = Effect("MakiParticle", null);
		demo.m_slashParticle = Effect("SlashParticle", null);
	}

	#endregion

	#region NinjaScene, NinjaDemo

	private static void NinjaScene()
	{
		NinjaMain main = GameScene<NinjaMain>(typeof(NinjaDirection), NINJA_GAME_NO);
		main.m_backPanel = NinjaRoom();
		main.m_subCamera = NinjaCamera(main.m_backPanel);
		main.m_ninjaMaterials = NinjaMaterials();
		main.m_doorMaterials = DoorMaterials();
		main.m_slashParticle = Effect("SlashParticle", null);
		NinjaDirection direction = main.m_directPanel.GetComponent<NinjaDirection>();
		direction.m_allParent = Obj("AllParent", main.m_directPanel);
		direction.m_blackObject = Obj("BlackObject", main.m_directPanel);
	}

	private static void NinjaDemoScene()
	{
		NinjaDemo demo = GameScene<NinjaDemo>(null, NINJA_GAME_NO);
		demo.m_backPanel = NinjaRoom();
		demo.m_subCamera = NinjaCamera(demo.m_backPanel);
		demo.m_ninjaMaterials = NinjaMaterials();
		demo.m_doorMaterials = DoorMaterials();
		demo.m_slashParticle = Effect("SlashParticle", null);
	}

	/// <summary>
	/// The room of the ninjas at the world's origin, unscaled: NinjaMain puts the doors under the back
	/// panel at the same x (120) as the ninjas' root, so the back panel of the Ninja games is this room.
	/// </summary>
	private static GameObject NinjaRoom()
	{
		return Obj("NinjaRoom", null);
	}

	/// <summary>The second camera, looking at the ninjas and doors (see NINJA_CAMERA_POS).</summary>
	private static Camera NinjaCamera(GameObject room)
	{
		Camera camera = Cam("SubCamera", room, false);
		camera.transform.localPosition = NINJA_CAMERA_POS;
		camera.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		return camera;
	}

	/// <summary>Three materials (whole, top half, bottom half) for each of the 6 ninja types (5: the cat).</summary>
	private static Material[] NinjaMaterials()
	{
		Material[] materials = new Material[6 * 3];
		string[] parts = { "", "_t", "_b" };
		for (int i = 0; i < materials.Length; i++) {
			materials[i] = new Material(Shader.Find("Unlit/Transparent")) { name = "ninja_0" + (i / 3 + 1) + parts[i % 3] };
		}
		return materials;
	}

	/// <summary>The left and right door materials.</summary>
	private static Material[] DoorMaterials()
	{
		return new[] {
			new Material(Shader.Find("Unlit/Transparent")) { name = "door_l" },
			new Material(Shader.Find("Unlit/Transparent")) { name = "door_r" },
		};
	}

	#endregion
}
