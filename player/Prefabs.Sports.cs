// The prefabs of the Batting, Beer and Balloon trainings and their demos: the batting stage with
// its two boards, the batting ball, and the hit, laser and beer effects.
using UnityEngine;

public static partial class Prefabs
{
	#region batting stage and ball (world units; the batter stands near z = -2.5, the pitcher at +z)

	// A pitch is one force on a 1 kg ball for one physics step (0.02 s): 40 units/s toward -z in BattingMain,
	// 60 in BattingDemo, whose finger taps 0.7 s after the ball leaves; so the ball starts 42 units out to be
	// at the batter by then, and high enough to drop (the downward force and gravity) to her chest.
	/// <summary>Where a pitched ball starts (BattingMain judges its localPosition.z against -0.4 .. -4.6).</summary>
	private static readonly Vector3 BALL_START = new Vector3(0f, 16f, 39.5f);
	/// <summary>The home-run board far out over the pitcher (WallCollider "HB_Board"): a hit to its sides is no home run.</summary>
	private static readonly Vector3 HB_BOARD_POS = new Vector3(0f, 40f, 70f);
	private static readonly Vector3 HB_BOARD_SIZE = new Vector3(50f, 80f, 12f);
	/// <summary>The board behind the batter and the camera, that a ball let pass hits (WallCollider "BWall_Board").</summary>
	private static readonly Vector3 BWALL_BOARD_POS = new Vector3(0f, 4f, -16f);
	private static readonly Vector3 BWALL_BOARD_SIZE = new Vector3(40f, 30f, 4f);

	#endregion

	private static void RegisterSports()
	{
		// BattingMain, BattingDemo
		EngineHost.Prefabs["Batting/Stage"] = BattingStage;
		EngineHost.Prefabs["Batting/Ball_02"] = BattingBall;
		EngineHost.Prefabs["Effect/Eff_Hit_1s"] = () => Scenes.Effect("Eff_Hit_1s", null);
		EngineHost.Prefabs["Effect/Eff_Hit_1"] = () => Scenes.Effect("Eff_Hit_1", null);
		EngineHost.Prefabs["Effect/Eff_Hit_2"] = () => Scenes.Effect("Eff_Hit_2", null);
		EngineHost.Prefabs["Effect/Eff_Laser_2"] = () => Scenes.Effect("Eff_Laser_2", null);
		// BeerBottleObject: the beer out of a broken bottle (it sets its renderer's render queue)
		EngineHost.Prefabs["Effect/Eff_Beer_03"] = BeerEffect;
	}

	/// <summary>The batting stage: the home-run board and the back board, each a box with a WallCollider.</summary>
	private static GameObject BattingStage()
	{
		GameObject stage = Scenes.Obj("Stage", null);
		Board("HB_Board", stage, HB_BOARD_POS, HB_BOARD_SIZE);
		Board("BWall_Board", stage, BWALL_BOARD_POS, BWALL_BOARD_SIZE);
		return stage;
	}

	private static void Board(string name, GameObject stage, Vector3 position, Vector3 size)
	{
		GameObject board = Scenes.Obj(name, stage, typeof(BoxCollider), typeof(WallCollider));
		board.transform.localPosition = position;
		board.GetComponent<BoxCollider>().size = size;
	}

	/// <summary>The ball: a 1 kg rigid body without gravity until pitched, a sphere collider, and its aura (child 0, hidden).</summary>
	private static GameObject BattingBall()
	{
		GameObject ball = Scenes.Obj("Ball_02", null, typeof(Rigidbody), typeof(SphereCollider));
		ball.transform.localPosition = BALL_START;
		ball.GetComponent<Rigidbody>().useGravity = false;
		Scenes.Effect("Eff_Aura_mini", ball).SetActive(false);
		return ball;
	}

	private static GameObject BeerEffect()
	{
		GameObject effect = Scenes.Obj("Eff_Beer_03", null, typeof(ParticleSystem), typeof(Renderer));
		effect.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Particles/Alpha Blended"));
		return effect;
	}
}
