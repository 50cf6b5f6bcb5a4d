using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Build (BuildMain) and Zombie (ZombieMain) trainings, their demos, and the Taki and Oke demos.</summary>
public class BuildTests
{
	#region Build

	[Fact]
	public void SwipesAlongTheArrowsBreakThePlatesCrackTheBuildingAndBringItDownToTheClear()
	{
		StringWriter output = StartTraining("BuildScene");
		LoopBuildObject building = BackPanel().GetComponent<LoopBuildObject>();
		Assert.Equal(3, building.BuildNum);
		// The building starts with three floors, and each pass swipes that floor's three plates in
		// the direction BuildPlate reports next.
		for (int floor = 0; floor < 3; ++floor) {
			for (int plate = 0; plate < 3; ++plate) {
				Swipe(Plates().NextAngle);
				// Cracks are checked only on the first floor, where correct swipe k (counting from
				// zero) must leave k + 1 cracks showing.
				if (floor == 0) {
					Assert.Equal(plate + 1, Cracks());
				}
			}
			// 0.7 s lets the broken floor come down, so BuildNum falls from 3 to 2, then 1, then 0
			// across the loop.
			EngineHost.RunFor(0.7f);
			Assert.Equal(2 - floor, building.BuildNum);
		}
		// 8 s carries the run past the last floor to the clear before the log and the saved values
		// are read.
		EngineHost.RunFor(8f);
		string text = output.ToString();
		// Nine is three floors times three plates, with one quake per floor; no tarai sound means
		// no miss was taken.
		Assert.Equal(9, PlayerRun.Count(text, "sound: se_build02"));
		Assert.Equal(3, PlayerRun.Count(text, "sound: se_quake"));
		Assert.DoesNotContain("sound: se_tarai", text);
		Assert.Contains("sound: se_whistle", text);
		Assert.DoesNotContain("error", text);
		// The keys are read with a default of 0, so a key that was never saved fails the equality
		// instead of throwing.
		Assert.Equal(1, PlayerPrefs.GetInt("ClearTraining_9", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("ReviewTraining_9_0", 0));
		Assert.Equal(4 + 6 + 7, PlayerPrefs.GetInt("NinjaPoint", 0));
	}

	[Fact]
	public void AWrongSwipeOrTheTimeSliderRunningOutCostsALifeAndNewPlates()
	{
		StringWriter output = StartTraining("BuildScene");
		LifeBar life = Life();
		int angle = Plates().NextAngle;
		// (angle + 4) % 8 is the direction opposite the wanted one: angle 1 (45 degrees) gives 5
		// (225 degrees).
		Swipe((angle + 4) % 8);
		Assert.Equal(life.LifeMax - 1, life.LifePoint);
		Assert.Equal(0, Cracks());

		// 3.2 s a floor at this difficulty: the slider empties, then a life goes
		EngineHost.RunFor(1.6f);
		Assert.Contains("sound: se_tarai", output.ToString());
		// After 1.6 s (plus the swipe's own 0.1 s) of the 3.2 s, about half the slider is left,
		// hence the 0.4 to 0.6 range, and no life has gone for the time yet.
		float left = Program.Find("BuildTimeSlider(Clone)").GetComponent<UISlider>().sliderValue;
		Assert.InRange(left, 0.4f, 0.6f);
		Assert.Equal(life.LifeMax - 1, life.LifePoint);
		// 1.6 + 1.7 = 3.3 s passes the 3.2 s limit, so a second life goes; no plate broke, so no
		// se_build02 sound may appear.
		EngineHost.RunFor(1.7f);
		Assert.Equal(life.LifeMax - 2, life.LifePoint);
		Assert.DoesNotContain("sound: se_build02", output.ToString());
	}

	[Fact]
	public void AMissAtDifficultyTwoDanglesTheBuildingAndEveryFloorCanStillBeBrokenToTheClear()
	{
		StringWriter output = StartTraining("BuildScene", 1);
		LoopBuildObject building = BackPanel().GetComponent<LoopBuildObject>();
		int floors = building.BuildNum;
		// One wrong swipe first: a life goes, but the floor count stays and the building's
		// TweenPosition starts running.
		Swipe((Plates().NextAngle + 4) % 8);
		Assert.Equal(Life().LifeMax - 1, Life().LifePoint);
		Assert.Equal(floors, building.BuildNum);
		Assert.True(Program.Find("BuildParent").GetComponent<TweenPosition>().enabled);   // it dangles
		// Then every floor is cleared with three correct swipes, so the tarai sound of the first
		// miss must be the only one.
		for (int floor = 0; floor < floors; ++floor) {
			for (int plate = 0; plate < 3; ++plate) {
				Swipe(Plates().NextAngle);
			}
			EngineHost.RunFor(0.7f);
		}
		EngineHost.RunFor(8f);
		Assert.Equal(1, PlayerRun.Count(output.ToString(), "sound: se_tarai"));
		Assert.Equal(2, PlayerPrefs.GetInt("ReviewTraining_9_1", 0));    // cleared, a star short for the miss
	}

	[Fact]
	public void AtThreeLivesATapOnTheFinisherMarkBringsDownAFloor()
	{
		StringWriter output = StartTraining("BuildScene");
		LifeBar life = Life();
		LoopBuildObject building = BackPanel().GetComponent<LoopBuildObject>();
		// Seven wrong swipes in a row leave three lives, the state in which the life bar's
		// finisher mode reads 1.
		for (int i = 0; i < 7; ++i) {
			Swipe((Plates().NextAngle + 4) % 8);
		}
		Assert.Equal(3, life.LifePoint);
		Assert.Equal(1, life.FinisherMode);
		PlayerRun.Tap(new Vector2(372f, 50f));   // the mark at the life bar's left
		// The tap moves finisher mode to 2, and the 2 s after it let exactly one floor come down
		// with a single se_build02 sound.
		Assert.Equal(2, life.FinisherMode);
		EngineHost.RunFor(2f);
		Assert.Equal(2, building.BuildNum);
		string text = output.ToString();
		Assert.Contains("sound: se_flash1", text);
		// The voice and the air-cut sound must be consecutive lines of the log.
		Assert.Contains("sound: vc_cut3\nsound: se_aircut\n", text);
		Assert.Equal(1, PlayerRun.Count(text, "sound: se_build02"));
	}

	[Fact]
	public void TheBuildDemoFromTheFirstPlaysPromptPlaysItselfAndGoesBack()
	{
		// Started with Start rather than StartTraining, so after the tap YesButton accepts the
		// demo prompt instead of declining it.
		StringWriter output = Start("BuildScene");
		EngineHost.RunFor(0.5f);
		PlayerRun.Tap(new Vector2(568f, 320f));   // skips the opening
		EngineHost.RunFor(0.5f);
		PlayerRun.Click("YesButton");
		EngineHost.RunFor(16f);
		string text = output.ToString();
		// Only the log from the demo's scene line on is checked; if that line is missing, IndexOf
		// gives -1 and Substring throws, which fails the test.
		string demo = text.Substring(text.IndexOf("scene: BuildDemo"));
		Assert.Contains("sound: se_build02\nsound: se_quake\n", demo);
		Assert.Contains("sound: se_tarai", demo);
		Assert.Contains("sound: se_flash1", demo);
		// The demo has to end by loading BuildScene again, and that scene must still be the
		// current one at the end.
		Assert.Contains("scene: BuildScene", demo);
		Assert.DoesNotContain("error", demo);
		Assert.Equal("BuildScene", EngineHost.CurrentScene);
	}

	#endregion

	#region Zombie

	[Fact]
	public void TapsWithTheThumbOnTheTargetCutTheZombiesWithBloodUntilTheClear()
	{
		StringWriter output = StartTraining("ZombieScene");
		// The thumb must be within 2 degrees of the target, the closest band, which has to leave
		// five blood marks and bring on Zombie1_T.
		TapAtGauge(2f, 0f);
		EngineHost.RunFor(1.6f);   // the finisher's camera work first
		Assert.Equal(5, Program.Find("Bloods").transform.childCount);
		Assert.True(Program.Find("Zombie1_T").activeSelf);
		EngineHost.RunFor(1.5f);
		// A second tap in the same band after 1.5 s, then 10 s to run on to the clear; the two
		// taps give the two se_ccut sounds.
		TapAtGauge(2f, 0f);
		EngineHost.RunFor(10f);
		string text = output.ToString();
		Assert.Equal(2, PlayerRun.Count(text, "sound: se_ccut"));
		Assert.DoesNotContain("sound: se_tarai", text);
		Assert.Contains("sound: se_whistle", text);
		Assert.Equal(1, PlayerPrefs.GetInt("ClearTraining_10", 0));
		Assert.Equal(50 + 53, PlayerPrefs.GetInt("NinjaPoint", 0));
	}

	[Fact]
	public void ANearTapCutsFewerZombiesAndAFarOneCostsALife()
	{
		StringWriter output = StartTraining("ZombieScene");
		LifeBar life = Life();
		TapAtGauge(15f, 12f);   // power 2
		EngineHost.RunFor(0.6f);
		Assert.Equal(2, Program.Find("Bloods").transform.childCount);
		Assert.Contains("sound: se_zcut_01", output.ToString());
		EngineHost.RunFor(1.5f);
		// 30 to 60 degrees off is too far, so a life goes and the tarai sound plays.
		TapAtGauge(60f, 30f);
		EngineHost.RunFor(1f);
		Assert.Equal(life.LifeMax - 1, life.LifePoint);
		Assert.Contains("sound: se_tarai", output.ToString());
	}

	[Fact]
	public void TheZombieDemoPlaysItselfWithAMissAndTheFinisherAndGoesBack()
	{
		StringWriter output = Start("ZombieScene");
		EngineHost.RunFor(0.5f);
		PlayerRun.Tap(new Vector2(568f, 320f));
		EngineHost.RunFor(0.5f);
		PlayerRun.Click("YesButton");
		// 27 s covers the demo through its miss and its finisher and back to ZombieScene.
		EngineHost.RunFor(27f);
		string text = output.ToString();
		string demo = text.Substring(text.IndexOf("scene: ZombieDemo"));
		Assert.Contains("sound: se_ncut", demo);
		Assert.Contains("sound: se_tarai", demo);
		Assert.Equal(2, PlayerRun.Count(demo, "sound: se_ccut"));
		Assert.Contains("scene: ZombieScene", demo);
		Assert.DoesNotContain("error", demo);
	}

	#endregion

	#region Taki and Oke

	[Fact]
	public void TheTakiDemoPlaysItselfAndGoesBack()
	{
		StringWriter output = Start("TitleScene");
		// The demo is opened straight from the title through the navigator, so it returns to
		// TitleScene, not to a training.
		MyNavigater.Instance.NextScene("TakiDemo");
		EngineHost.RunFor(4f);
		Assert.True(Program.Find("LeftWood").activeInHierarchy);
		Assert.True(Program.Find("RightWood").activeInHierarchy);
		Assert.True(Program.Find("RhythmBar").activeInHierarchy);
		Assert.True(Program.Find("Finger").activeInHierarchy);
		Assert.NotNull(Program.Find("Rhythm2"));
		Assert.NotNull(Program.Find("Value"));
		// One frame has to move Water1, which shows the water is animating and not just visible.
		float water = Program.Find("Water1").transform.localPosition.y;
		EngineHost.Frame();
		Assert.NotEqual(water, Program.Find("Water1").transform.localPosition.y);
		EngineHost.RunFor(18f);
		string text = output.ToString();
		string demo = text.Substring(text.IndexOf("scene: TakiDemo"));
		// Only a lower bound of eight water sounds is checked, not an exact count.
		Assert.True(PlayerRun.Count(demo, "sound: se_water02") >= 8);
		Assert.Contains("sound: se_tarai", demo);
		Assert.Contains("sound: vc_cut3\nsound: se_bomb\n", demo);
		Assert.Contains("scene: TitleScene", demo);
		Assert.DoesNotContain("error", demo);
	}

	[Fact]
	public void TheOkeDemoBlowsTheTubsTheirWayAndGoesBack()
	{
		StringWriter output = Start("TitleScene");
		MyNavigater.Instance.NextScene("OkeDemo");
		EngineHost.RunFor(3f);
		Assert.True(Program.Find("SwipeArrow1").activeInHierarchy);
		Assert.True(Program.Find("Oke5").activeInHierarchy);
		EngineHost.RunFor(14f);
		string text = output.ToString();
		string demo = text.Substring(text.IndexOf("scene: OkeDemo"));
		// Exactly ten daruma sounds and one tarai, counted only in the demo's part of the log.
		Assert.Equal(10, PlayerRun.Count(demo, "sound: se_daruma02"));
		Assert.Equal(1, PlayerRun.Count(demo, "sound: se_tarai"));
		Assert.Contains("scene: TitleScene", demo);
		Assert.DoesNotContain("error", demo);
	}

	#endregion

	#region helpers

	/// <summary>The scene loaded at difficulty 1 (as the menu's first icon sets it), or another.</summary>
	private static StringWriter Start(string scene, int difficulty = 0)
	{
		StringWriter output = PlayerRun.Load(scene);
		// Set once PlayerRun.Load has returned and before the test runs any frame.
		GameDifficulty.NowDifficulty = difficulty;
		return output;
	}

	/// <summary>The training started: its opening skipped by a tap, the first play's demo prompt declined, Ready - Go over.</summary>
	private static StringWriter StartTraining(string scene, int difficulty = 0)
	{
		StringWriter output = Start(scene, difficulty);
		// The 0.5 s waits let the opening and then the first-play prompt appear before the tap and
		// the click; the final 4.5 s is the time allowed for Ready - Go.
		EngineHost.RunFor(0.5f);
		PlayerRun.Tap(new Vector2(568f, 320f));
		EngineHost.RunFor(0.5f);
		PlayerRun.Click("NoButton");
		EngineHost.RunFor(4.5f);
		return output;
	}

	/// <summary>A swipe of 150 pixels in a direction (0 right, counter-clockwise by 45 degrees), then a few frames.</summary>
	private static void Swipe(int direction)
	{
		// Example: direction 3 gives 135 degrees, (cos, sin) = (-0.707, 0.707), so the touch ends
		// near (461.9, 426.1).
		float rad = direction * 45f * Mathf.Deg2Rad;
		Vector2 start = new Vector2(568f, 320f);
		// Press, move and release each get their own frame so the game sees begin, move and end
		// separately; the 0.1 s after gives it time to act on the swipe.
		int finger = EngineHost.TouchBegin(start);
		EngineHost.Frame();
		EngineHost.TouchMove(finger, start + new Vector2(Mathf.Cos(rad), Mathf.Sin(rad)) * 150f);
		EngineHost.Frame();
		EngineHost.TouchEnd(finger);
		EngineHost.Frame();
		EngineHost.RunFor(0.1f);
	}

	/// <summary>A tap when the gauge's thumb is within far (and beyond near) degrees of its target.</summary>
	private static void TapAtGauge(float far, float near)
	{
		ChopGauge gauge = Program.Find("ChopGauge_01(Clone)").GetComponent<ChopGauge>();
		// At most 300 frames are waited; if the thumb never enters the band, the tap still happens
		// wherever the thumb is.
		for (int i = 0; i < 300; ++i) {
			// The plain difference of the two angles with no wrap at 360: a thumb at 358 and a
			// target at 1 give 357.
			float off = Mathf.Abs(gauge.ThumbAngle - gauge.TargetAngle);
			if (off <= far && off >= near) {
				break;
			}
			EngineHost.Frame();
		}
		PlayerRun.Tap(new Vector2(568f, 320f));
	}

	private static GameObject BackPanel()
	{
		return Program.Find("BackPanel");
	}

	private static BuildPlate Plates()
	{
		// BuildPlate sits on the same BackPanel object as LoopBuildObject.
		return BackPanel().GetComponent<BuildPlate>();
	}

	private static LifeBar Life()
	{
		return Program.Find("Bar").GetComponent<LifeBar>();
	}

	/// <summary>The cracks shown on the building.</summary>
	private static int Cracks()
	{
		// A crack counts when its Break_M sprite's scale is not zero; Vector3 != is the
		// approximate compare, so a scale within about 1e-5 of zero counts as hidden.
		return BackPanel().GetComponentsInChildren<UISprite>().Count(s => s.name == "Break_M" && s.transform.localScale != Vector3.zero);
	}

	#endregion
}
