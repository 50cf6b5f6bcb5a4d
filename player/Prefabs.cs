// The host's part of the prefabs: each path that the code loads with Resources.Load and
// instantiates is built here from only the objects, child names and components that the code
// looks up; an effect is a blank object carrying a ParticleSystem.
using System;
using UnityEngine;

public static class Prefabs
{
	/// <summary>Registers every group of prefabs with the engine host.</summary>
	public static void Register()
	{
		RegisterGame();
		RegisterChop();
		RegisterBuild();
		RegisterMenu();
		RegisterNinjutsu();
		RegisterRun();
		RegisterSports();
	}

	private static void RegisterGame()
	{
		EngineHost.Prefabs["LifeBar"] = LifeBar;
		EngineHost.Prefabs["TimeSlider"] = TimeSlider;
		EngineHost.Prefabs["LocalizeObject"] = LocalizeObject;
		EngineHost.Prefabs["Effect/Eff_Heal_4"] = () => Scenes.Effect("Eff_Heal_4", null);
		EngineHost.Prefabs["Effect/Eff_Star"] = () => Scenes.Effect("Eff_Star", null);
		EngineHost.Prefabs["Effect/Eff_BonusStage"] = () => Scenes.Effect("Eff_BonusStage", null);
		EngineHost.Prefabs["Effect/Eff_SpdUp"] = () => EffectParent("Eff_SpdUp");
		EngineHost.Prefabs["Effect/Eff_Difficulty"] = () => EffectParent("Eff_Difficulty");
		EngineHost.Prefabs["Effect/StarDirection"] = StarDirection;
	}

	private static void RegisterChop()
	{
		EngineHost.Prefabs["ChopGauge_01"] = ChopGauge;
	}

	/// <summary>An effect whose particle system is on its child par1.</summary>
	private static GameObject EffectParent(string name)
	{
		GameObject obj = Scenes.Obj(name, null);
		Scenes.Effect("par1", obj);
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
		Scenes.Sprite("lifebar_under", root).GetComponent<UISprite>().spriteName = "hp_bar_under";
		GameObject font = Scenes.Obj("LifeFont", root, typeof(TweenScale));
		font.transform.localPosition = new Vector3(-140f, 0f, 0f);
		TweenScale fontScale = font.GetComponent<TweenScale>();
		fontScale.from = Vector3.one;
		fontScale.to = new Vector3(1.2f, 1.2f, 1f);
		fontScale.duration = 0.3f;
		fontScale.style = UITweener.Style.PingPong;
		fontScale.enabled = false;
		Scenes.Sprite("font", font).GetComponent<UISprite>().spriteName = "hp_bar_00";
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
		bar.m_gameAtlas = Scenes.Obj("LifeAtlas", null, typeof(UIAtlas)).GetComponent<UIAtlas>();
		bar.m_lifeFontObject = font;
		return root;
	}

	/// <summary>The time bar: a UISlider with its Foreground and Background, filled by TimeSlider.</summary>
	private static GameObject TimeSlider()
	{
		GameObject root = Scenes.Obj("TimeSlider", null, typeof(UISlider), typeof(TimeSlider));
		Scenes.Sprite("Background", root);
		Scenes.Sprite("Foreground", root);
		return root;
	}

	/// <summary>The result's stars: three star quads and their particles, shown one by one.</summary>
	private static GameObject StarDirection()
	{
		GameObject root = Scenes.Obj("StarDirection", null, typeof(StarDirection));
		root.transform.localPosition = new Vector3(1800f, -1800f, 0f);
		StarDirection star = root.GetComponent<StarDirection>();
		star.m_quad = new GameObject[3];
		star.m_particle = new GameObject[3];
		for (int i = 0; i < 3; ++i) {
			star.m_quad[i] = Scenes.Obj("Star0" + (i + 1), root, typeof(MeshRenderer));
			star.m_quad[i].SetActive(false);
			star.m_particle[i] = Scenes.Effect("Particle0" + (i + 1), root);
			star.m_particle[i].SetActive(false);
		}
		return root;
	}

	#endregion

	#region Chop

	/// <summary>The Chop gauge: content, thumb, target, frame and the target's two masks.</summary>
	private static GameObject ChopGauge()
	{
		GameObject root = Scenes.Obj("ChopGauge_01", null, typeof(ChopGauge));
		foreach (string name in new[] { "Gauge_Content", "Gauge_Thumb", "Gauge_Target", "Gauge_Frame" }) {
			Scenes.Sprite(name, root);
		}
		GameObject mask = Scenes.Obj("Gauge_TMask", root);
		Scenes.Sprite("Gauge_TMask_01", mask);
		Scenes.Sprite("Gauge_TMask_02", mask);
		return root;
	}

	#endregion

	/// <summary>The localization object, tagged as ShopMain looks it up.</summary>
	private static GameObject LocalizeObject()
	{
		GameObject obj = Scenes.Obj("LocalizeObject", null, typeof(Localization));
		obj.tag = "Localize_Object";
		return obj;
	}

	// The prefabs of the Build and Zombie trainings and the Taki demo: the build time slider and the
	// hit, water and impact effects.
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

	// The prefabs that the menu scene instantiates.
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

	// The prefabs of the Egg, Maki and Ninja trainings and their demos: the slash and hit effects
	// they instantiate, and the shadow ninja quads and shuriken of the girl's ninja motion.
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

	// The prefabs of the Run training and its demo (RunMain, RunDemo): the speed gauge and the
	// smoke of a taken mark.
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

	// The prefabs of the Batting, Beer and Balloon trainings and their demos: the batting stage with
	// its two boards, the batting ball, and the hit, laser and beer effects.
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
