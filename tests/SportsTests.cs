using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The Batting (BattingMain), Beer (BeerMain) and Balloon (BalloonMain) trainings and their demos.</summary>
public class SportsTests
{
	#region Batting

	[Fact]
	public void BattingHomeRunsClearTheTrainingAndSaveTheResult()
	{
		StringWriter output = StartGame("BattingScene", 0);
		for (int i = 0; i < 3; ++i) {
			SwingAtNextBall(-1.9f);
			WaitFor(() => Ball() == null, 3f);
		}
		BattingMain main = UnityEngine.Object.FindObjectOfType<BattingMain>();
		// Each home run scores more than the one before (12, 14, 16), so three of them make 42,
		// the floor checked on NinjaPoint below.
		Assert.Equal(12 + 14 + 16, PlayerRun.Field<int>(main, "m_scorePoint"));
		Assert.Equal(3, PlayerRun.Field<int>(main, "m_comboCnt"));
		EngineHost.RunFor(8f);
		string text = output.ToString();
		Assert.Equal(3, PlayerRun.Count(text, "sound: se_bat"));
		Assert.Equal(3, PlayerRun.Count(text, "sound: se_fence"));
		Assert.DoesNotContain("sound: se_tarai", text);
		Assert.Contains("sound: se_whistle", text);
		Assert.DoesNotContain("error", text);
		Assert.Equal(1, PlayerPrefs.GetInt("ClearTraining_7", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("ReviewTraining_7_0", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("TrainingCount", 0));
		Assert.True(PlayerPrefs.GetInt("NinjaPoint", 0) >= 42);
	}

	[Fact]
	public void ABallLetPassOrSwungPastHitsTheBackBoardAndCostsLife()
	{
		StringWriter output = StartGame("BattingScene", 0);
		LifeBar life = Life();
		WaitFor(() => Ball() != null, 8f);
		// A ball that is never swung at leaves the scene when it hits the back board, and that hit
		// costs one life.
		WaitFor(() => Ball() == null, 3f);
		Assert.Equal(life.LifeMax - 1, life.LifePoint);

		// a swing in time but beside the ball
		SwingAtNextBall(-1.9f, new Vector2(150f, 0f));
		WaitFor(() => Ball() == null, 3f);
		Assert.Equal(life.LifeMax - 2, life.LifePoint);
		EngineHost.RunFor(1f);
		string text = output.ToString();
		Assert.Equal(2, PlayerRun.Count(text, "sound: se_tarai"));
		Assert.Contains("sound: se_aircut", text);
		Assert.DoesNotContain("sound: se_bat", text);
		Assert.Equal(0, PlayerRun.Field<int>(UnityEngine.Object.FindObjectOfType<BattingMain>(), "m_scorePoint"));
	}

	[Fact]
	public void TheHitDependsOnWhereTheBallIsWhenSwung()
	{
		// early in the aura: a good hit, not the best one (Eff_Hit_1) that the swings at -1.9 above make
		StartGame("BattingScene", 0);
		SwingAtNextBall(-0.4f);
		EngineHost.RunFor(0.1f);
		Assert.Equal(new[] { "Eff_Hit_1s(Clone)" }, Children("ParticleParent"));
	}

	[Fact]
	public void InTheLevelModeOneStrikeEndsTheBatting()
	{
		// The script repeats StartGame's opening tap and No but sets no difficulty. A single
		// se_tarai followed by the whistle within 8 s is what shows the early end.
		string output = PlayerRun.Play("wait 1\ntap 568 320\nwait 0.5\nclick NoButton\nwait 8\nquit\n", "BattingScene");
		Assert.Contains("sound: se_op02", output);
		Assert.Contains("sound: se_tarai", output);
		Assert.Contains("sound: se_whistle", output);
		Assert.DoesNotContain("error", output);
	}

	/// <summary>Waits for the next pitch and taps the ball (plus offset px) where it is when the tap is read: the first frame past this depth.</summary>
	private static void SwingAtNextBall(float depth, Vector2 offset = default(Vector2))
	{
		// The ball's position plus one frame's step is tested, not its position alone, because the
		// tap is only read on the next frame.
		WaitFor(() => Ball() != null && Ball().transform.position.z + Step(Ball()).z <= depth, 8f);
		GameObject ball = Ball();
		PlayerRun.Tap((Vector2)Camera.main.WorldToScreenPoint(ball.transform.position + Step(ball)) + offset);
	}

	private static GameObject Ball()
	{
		return Program.Find("Ball_02(Clone)");
	}

	/// <summary>How far the ball moves in the next frame.</summary>
	private static Vector3 Step(GameObject ball)
	{
		float dt = EngineHost.FrameStep * Time.timeScale;
		// Gravity is added to the velocity before the velocity is multiplied by dt. This is the
		// order of a velocity-first step; the other order would aim one frame's gravity off.
		return (ball.rigidbody.velocity + Physics.gravity * dt) * dt;
	}

	#endregion

	#region Beer

	[Fact]
	public void BeerCutsInTheMiddleClearTheTrainingAndSaveTheResult()
	{
		StringWriter output = StartGame("BeerScene", 0);
		CutWhenBottlesAt(0f);
		WaitFor(() => Program.Find("BottleParent") == null, 6f);
		CutWhenBottlesAt(0f);
		BeerMain main = UnityEngine.Object.FindObjectOfType<BeerMain>();
		Assert.Equal(5, PlayerRun.Field<int>(main, "m_power"));
		EngineHost.RunFor(1.5f);   // the finisher camera's two shots stop the game for a second
		// Cuts are worth 25 and then 28, which makes 53, the floor checked on NinjaPoint below.
		Assert.Equal(25 + 28, PlayerRun.Field<int>(main, "m_scorePoint"));
		Assert.Equal(2, PlayerRun.Field<int>(main, "m_comboCnt"));
		EngineHost.RunFor(8f);
		string text = output.ToString();
		Assert.Equal(2, PlayerRun.Count(text, "sound: se_ccut"));
		// Two cuts at power 5 break all five bottles of each set, which makes 10 se_beer sounds.
		Assert.Equal(10, PlayerRun.Count(text, "sound: se_beer"));
		Assert.DoesNotContain("sound: se_tarai", text);
		Assert.Contains("sound: se_whistle", text);
		Assert.DoesNotContain("error", text);
		Assert.Equal(1, PlayerPrefs.GetInt("ClearTraining_5", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("ReviewTraining_5_0", 0));
		Assert.True(PlayerPrefs.GetInt("NinjaPoint", 0) >= 53);
	}

	[Fact]
	public void ACutFarFromTheMiddleOrNoCutCostsLife()
	{
		StringWriter output = StartGame("BeerScene", 0);
		LifeBar life = Life();
		CutWhenBottlesAt(300f);
		BeerMain main = UnityEngine.Object.FindObjectOfType<BeerMain>();
		Assert.Equal(0, PlayerRun.Field<int>(main, "m_power"));
		EngineHost.RunFor(1.2f);
		Assert.Equal(life.LifeMax - 1, life.LifePoint);
		// Wait until the cut set is gone, then for the next set to appear, then for that set to
		// pass.
		WaitFor(() => Program.Find("BottleParent") == null, 6f);
		// the next bottles pass uncut
		WaitFor(() => Program.Find("BottleParent") != null, 2f);
		WaitFor(() => Program.Find("BottleParent") == null, 10f);
		Assert.Equal(life.LifeMax - 2, life.LifePoint);
		EngineHost.RunFor(1f);
		Assert.Equal(2, PlayerRun.Count(output.ToString(), "sound: se_tarai"));
		Assert.Equal(0, PlayerRun.Field<int>(main, "m_scorePoint"));
	}

	[Fact]
	public void TheBottlesBreakByHowNearTheMiddleTheyAreCut()
	{
		// 75 px left of the middle: power 3 (the middle's 5 and the far 0 are in the tests above)
		const float x = -75f;
		const int power = 3;
		PlayerRun.Load("TitleScene");
		// The bottles are built directly on the title scene, without BeerMain, so that only
		// checkPower and startBreak are exercised.
		BeerBottleObject bottles = new GameObject("BeerObject").AddComponent<BeerBottleObject>();
		bottles.appBeerBottle();
		Transform parent = bottles.transform.Find("BottleParent");
		// Only x moves; y stays as appBeerBottle left it.
		parent.localPosition = new Vector3(x, parent.localPosition.y, 0f);
		Assert.Equal(power, bottles.checkPower());

		// as many bottles break, the rest fly off whole
		bottles.startBreak(power);
		EngineHost.RunFor(1f);
		for (int i = 0; i < 5; ++i) {
			Transform bottle = parent.GetChild(i);
			// The first `power` children break and gain a BeerParticle, and the rest keep their
			// Bottle_M model active.
			Assert.Equal(i < power, bottle.Find("BeerParticle") != null);
			Assert.Equal(i >= power, bottle.Find("Bottle_M").gameObject.activeSelf);
		}
	}

	/// <summary>Waits until the bottles will be nearest this x on the next frame, then taps an empty spot.</summary>
	private static void CutWhenBottlesAt(float x)
	{
		WaitFor(() => {
			GameObject bottles = Program.Find("BottleParent");
			// At a FrameStep of 1/60 and timeScale 1, step is 6 px.
			float step = 180f * 2f * EngineHost.FrameStep * Time.timeScale;   // BeerMain's scroll speed on the first difficulty
			// The bottles move toward lower x. The tap goes in when next frame's x is no more than
			// half a step past the target, e.g. x - 6 <= 0 + 3.
			return bottles != null && bottles.transform.localPosition.x - step <= x + step / 2f;
		}, 8f);
		PlayerRun.Tap(new Vector2(568f, 320f));
	}

	#endregion

	#region Balloon

	[Fact]
	public void BalloonTapsOfOneOrTwoFingersBreakBalloonsClearTheTrainingAndSaveTheResult()
	{
		StringWriter output = StartGame("BalloonScene", 0);
		// the first two with two fingers: the second comes down while the first holds
		WaitFor(() => Balloons().Length >= 2, 8f);
		GameObject first = Balloons()[0], second = Balloons()[1];
		int one = EngineHost.TouchBegin(ScreenPoint(first));
		EngineHost.Frame();
		int two = EngineHost.TouchBegin(ScreenPoint(second));
		EngineHost.Frame();
		// The second balloon's collider is already gone while the first finger still holds, so the
		// break happens on touch-down.
		Assert.Null(second.GetComponent<CircleCollider2D>());
		EngineHost.TouchEnd(one);
		EngineHost.TouchEnd(two);
		EngineHost.Frame();
		for (int i = 2; i < 10; ++i) {
			WaitFor(() => Balloons().Length > 0, 8f);
			PlayerRun.Tap(ScreenPoint(Balloons()[0]));
		}
		BalloonMain main = UnityEngine.Object.FindObjectOfType<BalloonMain>();
		Assert.Equal(10, PlayerRun.Field<int>(main, "m_comboCnt"));
		// Points rise with the combo: 1 each for the first three, 2 for the next four, 3 for the
		// last three, 20 in all.
		Assert.Equal(1 + 1 + 1 + 2 + 2 + 2 + 2 + 3 + 3 + 3, PlayerRun.Field<int>(main, "m_scorePoint"));
		EngineHost.RunFor(8f);
		string text = output.ToString();
		Assert.Equal(10, PlayerRun.Count(text, "sound: se_balloon"));
		Assert.DoesNotContain("sound: se_tarai", text);
		Assert.Contains("sound: se_whistle", text);
		Assert.DoesNotContain("error", text);
		Assert.Equal(1, PlayerPrefs.GetInt("ClearTraining_4", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("ReviewTraining_4_0", 0));
		Assert.True(PlayerPrefs.GetInt("NinjaPoint", 0) >= 20);
	}

	[Fact]
	public void ATapOnNoBalloonOrThreeBalloonsFlownAwayCostLife()
	{
		StringWriter output = StartGame("BalloonScene", 0);
		LifeBar life = Life();
		WaitFor(() => Balloons().Length > 0, 8f);
		PlayerRun.Tap(ScreenPoint(Balloons()[0]));
		// Probe the corners and use the first one with no 2D collider under it. First throws if
		// all four are covered.
		Vector2 empty = new[] { new Vector2(100f, 600f), new Vector2(1036f, 600f), new Vector2(100f, 40f), new Vector2(1036f, 40f) }
			.First(p => Physics2D.OverlapPointAll(NguiCamera().ScreenToWorldPoint(p)).Length == 0);
		PlayerRun.Tap(empty);
		Assert.Equal(life.LifeMax - 1, life.LifePoint);
		Assert.Equal(0, PlayerRun.Field<int>(UnityEngine.Object.FindObjectOfType<BalloonMain>(), "m_comboCnt"));

		// no more taps: every third balloon that flies off the top drops a tub
		EngineHost.RunFor(6f);
		// This is a bound, not an exact count, because how many balloons fly off in 6 s is not
		// fixed.
		Assert.True(life.LifePoint <= life.LifeMax - 2);
		Assert.True(PlayerRun.Count(output.ToString(), "sound: se_tarai") >= 2);
	}

	/// <summary>The balloons that a touch can break (not yet broken, on the screen), highest first.</summary>
	private static GameObject[] Balloons()
	{
		return UnityEngine.Object.FindObjectsOfType<CircleCollider2D>()
			.Where(c => c.gameObject.activeInHierarchy && c.transform.localPosition.y > -250f && c.transform.localPosition.y < 250f)
			.OrderByDescending(c => c.transform.localPosition.y).Select(c => c.gameObject).ToArray();
	}

	/// <summary>The screen pixel of a widget, through the NGUI camera that BalloonMain sits under.</summary>
	private static Vector2 ScreenPoint(GameObject widget)
	{
		return NguiCamera().WorldToScreenPoint(widget.transform.position);
	}

	private static Camera NguiCamera()
	{
		return UnityEngine.Object.FindObjectOfType<BalloonMain>().transform.parent.GetComponent<Camera>();
	}

	#endregion

	#region demos

	[Theory]
	[InlineData("BattingDemo", "sound: se_bat", "sound: se_build02")]
	[InlineData("BeerDemo", "sound: se_beer", "sound: se_ccut")]
	[InlineData("BalloonDemo", "sound: se_balloon", "sound: se_ccut")]
	public void TheDemoPlaysByItselfAndGoesBack(string demo, string hit, string finisher)
	{
		StringWriter output = PlayerRun.Load("TitleScene");
		GameDifficulty.NowDifficulty = 0;
		MyNavigater.Instance.NextScene(demo);
		// After 10 s the demo must still be running; after 22 s more it must be back on the title.
		EngineHost.RunFor(10f);
		Assert.Equal(demo, EngineHost.CurrentScene);
		Assert.Contains(hit, output.ToString());
		EngineHost.RunFor(22f);
		Assert.Equal("TitleScene", EngineHost.CurrentScene);
		string text = output.ToString();
		Assert.Contains("sound: se_tarai", text);
		Assert.Contains(finisher, text);
		Assert.DoesNotContain("error", text);
	}

	#endregion

	#region a user on a training scene

	/// <summary>The scene at this difficulty (-1: level mode), started as a new user does: a tap ends the opening, No declines the demo.</summary>
	private static StringWriter StartGame(string scene, int difficulty)
	{
		StringWriter output = PlayerRun.Load(scene);
		GameDifficulty.NowDifficulty = difficulty;
		EngineHost.RunFor(1f);
		PlayerRun.Tap(new Vector2(568f, 320f));
		EngineHost.RunFor(0.5f);
		PlayerRun.Click("NoButton");
		return output;
	}

	/// <summary>Frames until the condition holds (at most these seconds), which must then hold.</summary>
	private static void WaitFor(Func<bool> condition, float seconds)
	{
		// For example, 3 s at a FrameStep of 1/60 is 180 frames.
		int frames = Mathf.RoundToInt(seconds / EngineHost.FrameStep);
		// The condition is tested before each frame, so no frame runs if it already holds.
		for (int i = 0; i < frames && !condition(); ++i) {
			EngineHost.Frame();
		}
		// Checked once more so that running out of frames fails the test.
		Assert.True(condition());
	}

	private static GameObject Obj(string name)
	{
		GameObject obj = Program.Find(name);
		Assert.NotNull(obj);
		return obj;
	}

	private static string[] Children(string name)
	{
		Transform parent = Obj(name).transform;
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).ToArray();
	}

	/// <summary>The game's life bar (inactive until the game starts).</summary>
	private static LifeBar Life()
	{
		// The life bar is a private field of GameMain, read by reflection.
		return PlayerRun.Field<LifeBar>(UnityEngine.Object.FindObjectOfType<GameMain>(), "m_lifeBar");
	}

	#endregion
}
