// The scenes of the Batting, Beer and Balloon trainings (BattingMain, BeerMain, BalloonMain) and
// their demos (BattingDemo, BeerDemo, BalloonDemo): the common training scene, plus what each
// game's script and direction reference.
using UnityEngine;

public static partial class Scenes
{
	// the trainings' numbers (MenuMain.TrainingName, SaveData's training keys, the direction's title)
	private const int BALLOON_GAME_NO = 4;
	private const int BEER_GAME_NO = 5;
	private const int BATTING_GAME_NO = 7;

	/// <summary>
	/// The batting view: behind the batter, looking out at the pitcher (+z), in front of the back board; placed
	/// where BattingDemo's finger (60 + DEMO_TOUCH_X px right of the centre, 220 px below it) points at its balls
	/// when they reach the batter: 71 px a unit there, 7.76 units away.
	/// </summary>
	private static readonly Vector3 BATTING_CAMERA_POS = new Vector3(0.56f, 6f, -10.26f);

	private static void RegisterSports()
	{
		EngineHost.Scenes["BattingScene"] = BattingScene;
		EngineHost.Scenes["BattingDemo"] = BattingDemoScene;
		EngineHost.Scenes["BeerScene"] = BeerScene;
		EngineHost.Scenes["BeerDemo"] = BeerDemoScene;
		EngineHost.Scenes["BalloonScene"] = BalloonScene;
		EngineHost.Scenes["BalloonDemo"] = BalloonDemoScene;
	}

	#region BattingScene, BattingDemo

	private static void BattingScene()
	{
		BattingMain main = GameScene<BattingMain>(typeof(BattingDirection), BATTING_GAME_NO);
		main.m_battingAtlas = Atlas("BattingAtlas");
		BattingView(main);
		BattingDirection direction = main.m_directPanel.GetComponent<BattingDirection>();
		direction.m_allParent = Sprite("AllParent", main.m_directPanel);
	}

	private static void BattingDemoScene()
	{
		BattingDemo demo = GameScene<BattingDemo>(null, BATTING_GAME_NO);
		demo.m_battingAtlas = Atlas("BattingAtlas");
		BattingView(demo);
	}

	/// <summary>The main camera stands behind the batter, so that the pitched ball (moving to -z) comes at it.</summary>
	private static void BattingView(GameMain main)
	{
		main.m_mainCamera.transform.localPosition = BATTING_CAMERA_POS;
		main.m_mainCamera.transform.localRotation = Quaternion.identity;
	}

	#endregion

	#region BeerScene, BeerDemo

	private static void BeerScene()
	{
		BeerMain main = GameScene<BeerMain>(typeof(BeerDirection), BEER_GAME_NO);
		main.m_beerAtlas = Atlas("BeerAtlas");
		main.m_fScondPanel = Obj("FSecondPanel", main.m_commonPanel.transform.parent.gameObject, typeof(UIPanel));
		GameObject effects = Obj("BeerEffects", null);
		main.m_slashParticle = Effect("SlashParticle", effects);
		main.m_beerParticle = Effect("BeerParticle", effects);
		main.m_waterParticle = Effect("WaterParticle", effects);

		BeerDirection direction = main.m_directPanel.GetComponent<BeerDirection>();
		direction.m_allParent = Sprite("AllParent", main.m_directPanel);
		direction.m_frontObject = Sprite("Front", main.m_directPanel);
		direction.m_centerObject = Sprite("Center", main.m_directPanel);
		direction.m_bambooObjects = new[] { Sprite("Bamboo01", main.m_directPanel), Sprite("Bamboo02", main.m_directPanel) };
	}

	private static void BeerDemoScene()
	{
		BeerDemo demo = GameScene<BeerDemo>(null, BEER_GAME_NO);
		demo.m_beerAtlas = Atlas("BeerAtlas");
		demo.m_fScondPanel = Obj("FSecondPanel", demo.m_commonPanel.transform.parent.gameObject, typeof(UIPanel));
		GameObject effects = Obj("BeerEffects", null);
		demo.m_slashParticle = Effect("SlashParticle", effects);
		demo.m_beerParticle = Effect("BeerParticle", effects);
		demo.m_waterParticle = Effect("WaterParticle", effects);
	}

	#endregion

	#region BalloonScene, BalloonDemo

	// BalloonMain and BalloonDemo take the NGUI camera from their object's parent (GameScene puts them under it)

	private static void BalloonScene()
	{
		BalloonMain main = GameScene<BalloonMain>(typeof(BalloonDirection), BALLOON_GAME_NO);
		main.m_balloonAtlas = Atlas("BalloonAtlas");
		main.m_taraiPanel = Obj("TaraiPanel", main.m_commonPanel.transform.parent.gameObject, typeof(UIPanel));
		main.m_slashParticle = Effect("SlashParticle", null);
		BalloonDirection direction = main.m_directPanel.GetComponent<BalloonDirection>();
		direction.m_allParent = Sprite("AllParent", main.m_directPanel);
	}

	private static void BalloonDemoScene()
	{
		BalloonDemo demo = GameScene<BalloonDemo>(null, BALLOON_GAME_NO);
		demo.m_balloonAtlas = Atlas("BalloonAtlas");
		demo.m_taraiPanel = Obj("TaraiPanel", demo.m_commonPanel.transform.parent.gameObject, typeof(UIPanel));
		demo.m_slashParticle = Effect("SlashParticle", null);
	}

	#endregion
}
