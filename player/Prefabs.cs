// The host's part of the prefabs: each path that the code loads with Resources.Load and
// instantiates is built here from only the objects, child names and components that the code
// looks up; an effect is a blank object carrying a ParticleSystem.
using System;
using System.Reflection;
using UnityEngine;

public static partial class Prefabs
{
	/// <summary>Runs every Register... method of the class: one a group of scenes.</summary>
	public static void Register()
	{
		foreach (MethodInfo method in typeof(Prefabs).GetMethods(BindingFlags.Static | BindingFlags.NonPublic)) {
			if (method.Name.StartsWith("Register")) {
				method.Invoke(null, null);
			}
		}
	}

	private static void RegisterTitle()
	{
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
}
