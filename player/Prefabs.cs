// The host's part of the prefabs: each path that the code loads with Resources.Load and
// instantiates is built here from only the objects, child names and components that the code
// looks up; an effect is a blank object carrying a ParticleSystem.
using System;
using UnityEngine;

public static class Prefabs
{
	/// <summary>Registers every prefab with the engine host.</summary>
	public static void Register()
	{
		// GameMain, ResultObject, StarDirection, ComboCount: the game frame, the result's stars and the effects of every training
		EngineHost.Prefabs["LifeBar"] = LifeBar;
		EngineHost.Prefabs["TimeSlider"] = () => Slider("TimeSlider", typeof(TimeSlider));
		EngineHost.Prefabs["Effect/StarDirection"] = StarDirection;
		Effect("Eff_Heal_4");
		Effect("Eff_Star");
		Effect("Eff_BonusStage");
		EffectParent("Eff_SpdUp");
		EffectParent("Eff_Difficulty");
		// CommonMenu: the localization, tagged as ShopMain looks it up
		EngineHost.Prefabs["LocalizeObject"] = LocalizeObject;
		// TrainingIcon: the particles of a training's unlock
		RenderedEffect("Eff_Unlock");
		// GirlMotion: the smoke of a warp or a sleep, the tornado of the secret art, a shadow ninja
		// ("Quad/NinjaQuad0" + Random.Range(1, 6)) and the shuriken thrown at it
		Effect("Eff_Smoke01");
		Effect("Eff_Smoke02");
		Effect("Eff_Tornado1b");
		for (int n = 1; n <= 5; n++) {
			Quad("NinjaQuad0" + n);
		}
		Quad("Shuriken");
		// ChopMain, ChopDemo
		EngineHost.Prefabs["ChopGauge_01"] = ChopGauge;
		// TakiDemo: the splash of a caught drop, and the finisher's impact
		Effect("Eff_Water_2");
		Effect("Eff_Impact_01");
		// the slash wave toward the target (EggMain, MakiMain, MakiDemo, NinjaMain, NinjaDemo, BuildMain, BuildDemo);
		// EggMain: the hit where an egg breaks
		Effect("SlashParticle");
		Effect("Eff_Hit_1bd");
		// BeerBottleObject: the beer out of a broken bottle
		RenderedEffect("Eff_Beer_03");
		// RunMain, RunDemo: the speed gauge and the smoke of a taken mark
		EngineHost.Prefabs["DashSlider"] = DashSlider;
		Effect("Eff_Smoke03");
		// BattingMain, BattingDemo: the stage, the ball, the hits and the laser
		EngineHost.Prefabs["Batting/Stage"] = BattingStage;
		EngineHost.Prefabs["Batting/Ball_02"] = BattingBall;
		Effect("Eff_Hit_1s");
		Effect("Eff_Hit_1");
		Effect("Eff_Hit_2");
		Effect("Eff_Laser_2");
		// BuildMain, BuildDemo: the time left to strike, and the hit where a plate breaks
		EngineHost.Prefabs["BuildTimeSlider"] = () => Slider("BuildTimeSlider", typeof(BuildTimeSlider));
		Effect("Eff_Hit_5");
	}

	/// <summary>Registers "Effect/" + name: an effect.</summary>
	private static void Effect(string name)
	{
		EngineHost.Prefabs["Effect/" + name] = () => Scenes.Effect(name, null);
	}

	/// <summary>Registers "Effect/" + name: an effect whose particle system is on its child par1.</summary>
	private static void EffectParent(string name)
	{
		EngineHost.Prefabs["Effect/" + name] = () => {
			GameObject obj = Scenes.Obj(name, null);
			Scenes.Effect("par1", obj);
			return obj;
		};
	}

	/// <summary>Registers "Quad/" + name: a blank object (the code only moves it).</summary>
	private static void Quad(string name)
	{
		EngineHost.Prefabs["Quad/" + name] = () => Scenes.Obj(name, null);
	}

	/// <summary>Registers "Effect/" + name: an effect with a renderer and its material, whose render queue the code sets.</summary>
	private static void RenderedEffect(string name)
	{
		EngineHost.Prefabs["Effect/" + name] = () => {
			GameObject effect = Scenes.Effect(name, null);
			effect.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Particles/Additive")) { name = name };
			return effect;
		};
	}

	/// <summary>The localization object, tagged as ShopMain looks it up.</summary>
	private static GameObject LocalizeObject()
	{
		GameObject obj = Scenes.Obj("LocalizeObject", null, typeof(Localization));
		obj.tag = "Localize_Object";
		return obj;
	}

	#region game frame

	/// <summary>
	/// The life bar: its under sprite, the LifeBar (whose parent holds lifebar_under) and the finisher
	/// mark with its font, light (a BoxCollider, tapped for the finisher) and level sprites.
	/// </summary>
	private static GameObject LifeBar()
	{
		GameObject root = Scenes.Obj("LifeBar", null);
		Scenes.Sprite("lifebar_under", root);
		GameObject font = Scenes.Obj("LifeFont", root, typeof(TweenScale));
		font.transform.localPosition = new Vector3(-140f, 0f, 0f);
		TweenScale fontScale = font.GetComponent<TweenScale>();
		fontScale.from = Vector3.one;
		fontScale.to = new Vector3(1.2f, 1.2f, 1f);
		fontScale.duration = 0.3f;
		fontScale.style = UITweener.Style.PingPong;
		fontScale.enabled = false;
		Scenes.Sprite("font", font);
		GameObject light = Scenes.Obj("light", font, typeof(UISprite), typeof(TweenColor), typeof(BoxCollider));
		light.GetComponent<BoxCollider>().size = new Vector3(100f, 60f, 0f);
		TweenColor lightColor = light.GetComponent<TweenColor>();
		lightColor.from = Color.white;
		lightColor.to = new Color(1f, 1f, 1f, 0.5f);
		lightColor.duration = 0.3f;
		lightColor.style = UITweener.Style.PingPong;
		lightColor.enabled = false;
		Scenes.Sprite("level", font);
		LifeBar bar = Scenes.Obj("Bar", root, typeof(LifeBar)).GetComponent<LifeBar>();
		bar.transform.localPosition = new Vector3(-100f, 0f, 0f);
		bar.m_gameAtlas = Scenes.Atlas("LifeAtlas");
		bar.m_lifeFontObject = font;
		return root;
	}

	/// <summary>A time bar: a UISlider with its script, and the Foreground sprite (GameMain finds it; BuildTimeSlider fades its sprites).</summary>
	private static GameObject Slider(string name, Type script)
	{
		GameObject root = Scenes.Obj(name, null, typeof(UISlider), script);
		Scenes.Sprite("Foreground", root);
		return root;
	}

	/// <summary>The result's stars: three star quads (blank objects that it turns) and their particles, shown one by one.</summary>
	private static GameObject StarDirection()
	{
		GameObject root = Scenes.Obj("StarDirection", null, typeof(StarDirection));
		StarDirection star = root.GetComponent<StarDirection>();
		star.m_quad = new GameObject[3];
		star.m_particle = new GameObject[3];
		for (int i = 0; i < 3; ++i) {
			star.m_quad[i] = Scenes.Obj("Star0" + (i + 1), root);
			star.m_quad[i].SetActive(false);
			star.m_particle[i] = Scenes.Effect("Particle0" + (i + 1), root);
			star.m_particle[i].SetActive(false);
		}
		return root;
	}

	#endregion

	#region Chop

	/// <summary>The Chop gauge: the content, thumb, target and frame sprites, and the target's two masks (moved only).</summary>
	private static GameObject ChopGauge()
	{
		GameObject root = Scenes.Obj("ChopGauge_01", null, typeof(ChopGauge));
		foreach (string name in new[] { "Gauge_Content", "Gauge_Thumb", "Gauge_Target", "Gauge_Frame" }) {
			Scenes.Sprite(name, root);
		}
		GameObject mask = Scenes.Obj("Gauge_TMask", root);
		Scenes.Obj("Gauge_TMask_01", mask);
		Scenes.Obj("Gauge_TMask_02", mask);
		return root;
	}

	#endregion

	#region Run

	/// <summary>The speed gauge: DashSlider finds its children "Gauge" (fillAmount) and "Dash".</summary>
	private static GameObject DashSlider()
	{
		GameObject root = Scenes.Obj("DashSlider", null, typeof(DashSlider));
		Scenes.Sprite("Gauge", root);
		Scenes.Sprite("Dash", root);
		return root;
	}

	#endregion

	#region Batting (world units; the batter stands near z = -2.5, the pitcher at +z)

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

	/// <summary>The batting stage: the home-run board and the back board, each a box with a WallCollider.</summary>
	private static GameObject BattingStage()
	{
		GameObject stage = Scenes.Obj("Stage", null);
		Scenes.Box("HB_Board", stage, HB_BOARD_POS, HB_BOARD_SIZE).gameObject.AddComponent<WallCollider>();
		Scenes.Box("BWall_Board", stage, BWALL_BOARD_POS, BWALL_BOARD_SIZE).gameObject.AddComponent<WallCollider>();
		return stage;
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

	#endregion
}
