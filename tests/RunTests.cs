using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The Run training (RunMain), its level mode (RunTraining) and its demo (RunDemo).</summary>
public class RunTests
{
	private const float JUDGE_X = 460f;                 // RhythmManager's judge line on the common panel
	private const string TRAP_SPRITE = "st01_rhythm_02"; // a mark not to touch

	#region the jobs

	[Fact]
	public void TakingTheMarksInTimeWinsTheRaceAndSavesTheResult()
	{
		StringWriter output = StartRun(0);
		PlayFor(8f, true);
		// the rival came and fell behind; the gauge shows the girl ahead
		Assert.True(Obj("Competitor").transform.localPosition.x < -100f);
		Assert.True(Obj("DistanceGauge/Girl").transform.localPosition.x > Obj("DistanceGauge/Rival").transform.localPosition.x);
		Assert.True(Obj("DashSlider(Clone)/Gauge").GetComponent<UISprite>().fillAmount > 0.8f);
		Assert.True(PlayerRun.Field<int>(RunOf<RunMain>(), "m_scorePoint") > 5);

		PlayFor(15f, true);
		string text = output.ToString();
		Assert.Contains("sound: se_run_up", text);
		Assert.DoesNotContain("sound: se_tarai", text);
		Assert.Contains("sound: se_whistle", text);
		Assert.Equal(1, PlayerPrefs.GetInt("ClearTraining_6", 0));
		Assert.Equal(3, PlayerPrefs.GetInt("ReviewTraining_6_0", 0));
		Assert.True(PlayerPrefs.GetInt("NinjaPoint", 0) > 0);
	}

	[Fact]
	public void ATouchWithNoMarkOnTheLineCostsLife()
	{
		StartRun(0);
		PlayFor(0.5f, false);
		Assert.True(PlayerRun.Field<bool>(RunOf<RunMain>(), "m_startFlg"));
		LifeBar life = Object.FindObjectOfType<LifeBar>();
		Assert.Equal(life.LifeMax, life.LifePoint);
		PlayerRun.Tap(OnScreen(Obj("JudgeLine")));
		Assert.Equal(life.LifeMax - 1, life.LifePoint);
		Assert.Contains("st01_value03", SpriteNames("Value"));
	}

	[Fact]
	public void MarksLetPassCostLifeAndSlowTheGirlAndWithThreeLivesLeftTheFinisherMarkTakesEveryMarkOnTheBar()
	{
		StringWriter output = StartRun(0);
		LifeBar life = Object.FindObjectOfType<LifeBar>();
		// At most 40 half seconds, 20 s. The loop stops once three lives are left, where the
		// finisher mode opens.
		for (int i = 0; i < 40 && life.LifePoint > 3; ++i) {
			PlayFor(0.5f, false);
		}
		Assert.Equal(1, life.FinisherMode);
		Assert.Equal(0, PlayerRun.Field<int>(RunOf<RunMain>(), "m_scorePoint"));
		// At least one tub for each life lost from LifeMax down to 3.
		Assert.True(output.ToString().Split("sound: se_tarai").Length - 1 >= life.LifeMax - 3);
		Assert.Contains("sound: se_run_down", output.ToString());
		Assert.DoesNotContain("sound: se_run_up", output.ToString());
		PlayerRun.Tap(OnScreen(Obj("LifeFont/light")));
		PlayFor(3f, false);
		Assert.Equal(2, life.FinisherMode);
		Assert.Contains("sound: vc_cut3", output.ToString());
		Assert.True(PlayerRun.Field<int>(RunOf<RunMain>(), "m_scorePoint") > 0);
	}

	[Fact]
	public void TheLevelModeKeepsLevelScoreLifeAndComboAcrossTheReload()
	{
		StringWriter output = StartRun(-1);
		Assert.Equal(200f, Object.FindObjectOfType<RhythmManager>().SpeedLevel);
		// Up to 80 half seconds, 40 s, of taking every mark, until the level is passed.
		for (int i = 0; i < 80 && !RunTraining.RunLevelFlg; ++i) {
			PlayFor(0.5f, true);
		}
		Assert.True(RunTraining.RunLevelFlg);
		Assert.Equal(1, RunTraining.RunLevel);
		int score = RunTraining.RunScore, life = RunTraining.RunLife, combo = RunTraining.RunCombo;
		Assert.True(score > 0 && life == 1 && combo > 0);

		// 4 s untouched let the reload come, so RunScene is entered twice. Level, score, combo and
		// life must carry across it, and the speed rises from 200 to 205.
		PlayFor(4f, false);
		Assert.Equal(2, output.ToString().Split("scene: RunScene").Length - 1);
		RunMain main = RunOf<RunMain>();
		Assert.Equal(1, PlayerRun.Field<int>(main, "m_level"));
		Assert.Equal(score, PlayerRun.Field<int>(main, "m_scorePoint"));
		Assert.Equal(combo, PlayerRun.Field<int>(main, "m_comboCnt"));
		Assert.Equal(life, Object.FindObjectOfType<LifeBar>().LifePoint);
		Assert.Equal(205f, Object.FindObjectOfType<RhythmManager>().SpeedLevel);
		Assert.False(RunTraining.RunLevelFlg);
	}

	[Fact]
	public void TheDemoPlaysByItselfAndGoesBack()
	{
		string output = PlayerRun.FromMenu(0, "RunDemo", "wait 1\nwait 12\nshow Finger\nwait 12\nsave\n");
		int demo = output.IndexOf("scene: RunDemo");
		Assert.True(demo >= 0);
		Assert.Contains("Finger active", output);
		Assert.Contains("sound: se_run_up", output);
		Assert.Contains("sound: vc_cut3", output);
		Assert.Contains("scene: TitleScene", output.Substring(demo));
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void InTheLevelModeOneMissEndsTheRun()
	{
		string output = PlayerRun.FromMenu(-1, "RunScene", "wait 1\n" + START + "wait 15\nshow YesButton\nsave\n");
		Assert.Contains("sound: se_tarai", output);
		Assert.Contains("sound: se_whistle", output);
		Assert.Contains("YesButton active", output);
		Assert.Contains("sprite 'br_retry'", output);
		Assert.DoesNotContain("error", output);
	}

	#endregion

	#region the timing window (RhythmManager)

	[Theory]
	[InlineData(30f, 0, true, 1)]     // 30 px late: good
	[InlineData(-60f, 0, false, 0)]   // 60 px early: no mark there
	[InlineData(0f, 2, true, 0)]      // a vanished mark on the line: still there to take, perfect
	[InlineData(0f, 1, false, 0)]     // a trap on the line: failure
	public void ATouchTakesTheMarkOnlyNearTheLine(float fromLine, int type, bool taken, int successType)
	{
		RhythmManager rhythm = Rhythm(type, fromLine);
		GameObject mark = rhythm.checkRhythm();
		Assert.Equal(taken, mark != null);
		if (taken) {
			Assert.Equal(successType, rhythm.SuccessType);
			// A taken mark is gone, so the second check finds nothing.
			Assert.Null(rhythm.checkRhythm());
		}
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]
	public void AMarkLetPassIsAMissUnlessATrap(int type, bool miss)
	{
		RhythmManager rhythm = Rhythm(type, 40f);
		bool passed = false;
		// Ten more frames past the 40 px carry the mark out of reach. A trap reports no miss.
		for (int i = 0; i < 10; ++i) {
			EngineHost.Frame();
			passed |= rhythm.updateRhythmData();
		}
		Assert.Equal(miss, passed);
		Assert.Null(rhythm.checkRhythm());
	}

	/// <summary>A RhythmManager at 200 px/s with one mark of the type, moved until it is fromLine px past the judge line.</summary>
	private static RhythmManager Rhythm(int type, float fromLine)
	{
		PlayerRun.Load("TitleScene");
		EngineHost.Frame();
		RhythmManager rhythm = new GameObject("Panel").AddComponent<RhythmManager>();
		rhythm.SpeedLevel = 200f;
		rhythm.appRhythmObject(type);
		// The mark needs 400 px to reach the line at 200 px/s. For example, fromLine 30 gives 430
		// px, 2.15 s, rounded to whole frames.
		int frames = Mathf.RoundToInt((400f + fromLine) / 200f / EngineHost.FrameStep);
		for (int i = 0; i < frames; ++i) {
			EngineHost.Frame();
			// No pass may be reported before the mark is in place.
			Assert.False(rhythm.updateRhythmData());
		}
		return rhythm;
	}

	#endregion

	#region a user on the Run scene

	/// <summary>A tap skips the opening title; the first play asks about the demo: no; then Ready, Go.</summary>
	private const string START = "wait 2\ntap 568 320\nwait 0.5\nclick NoButton\nwait 4\n";

	/// <summary>
	/// RunScene at this difficulty (-1: level mode), reached as from the menu (through MyNavigater's fade) and
	/// started as a new user does: a tap ends the title, No declines the demo.
	/// </summary>
	private static StringWriter StartRun(int difficulty)
	{
		StringWriter output = PlayerRun.Load("TitleScene");
		// Set after Load, whose FreshStatics puts NowDifficulty back to -1.
		GameDifficulty.NowDifficulty = difficulty;
		MyNavigater.Instance.NextScene("RunScene");
		// 2 s for the fade and the title before the tap; after No, 4 s for Ready, Go.
		EngineHost.RunFor(2f);
		PlayerRun.Tap(new Vector2(568f, 320f));
		Obj("NoButton").SendMessage("OnClick");
		EngineHost.RunFor(4f);
		return output;
	}

	/// <summary>Frames for these seconds; when tapping, a tap on the rhythm line as each mark that is no trap reaches it.</summary>
	private static void PlayFor(float seconds, bool tapping)
	{
		int frames = Mathf.RoundToInt(seconds / EngineHost.FrameStep);
		for (int i = 0; i < frames; ++i) {
			if (tapping && MarkArrives()) {
				PlayerRun.Tap(OnScreen(Obj("JudgeLine")));
				// Tap runs two frames, so i takes one more step and the seconds keep their frame
				// count.
				++i;
			} else {
				EngineHost.Frame();
			}
		}
	}

	private static bool MarkArrives()
	{
		RhythmManager rhythm = Object.FindObjectOfType<RhythmManager>();
		GameObject parent = Program.Find("RhythmParent");
		if (rhythm == null || parent == null) {
			return false;
		}
		// How far a mark moves in the next frame, with timeScale included.
		float step = EngineHost.FrameStep * Time.timeScale * rhythm.SpeedLevel;
		for (int i = 0; i < parent.transform.childCount; ++i) {
			GameObject mark = parent.transform.GetChild(i).gameObject;
			if (mark.GetComponent<UISprite>().spriteName != TRAP_SPRITE && mark.GetComponent<TweenScale>() == null
				&& Mathf.Abs(mark.transform.localPosition.x + step - JUDGE_X) <= step / 2f) {
				return true;
			}
		}
		return false;
	}

	/// <summary>The screen pixel of an object of the common panel, through the panel's camera.</summary>
	private static Vector2 OnScreen(GameObject obj)
	{
		// The common panel's camera is the Camera component on its parent.
		Camera camera = Obj("CommonPanel").transform.parent.GetComponent<Camera>();
		return camera.WorldToScreenPoint(obj.transform.position);
	}

	private static GameObject Obj(string path)
	{
		string[] names = path.Split('/');
		GameObject obj = Program.Find(names[0]);
		Assert.NotNull(obj);
		for (int i = 1; i < names.Length; ++i) {
			// Only the first name is asserted. A missing child further down ends in a
			// NullReferenceException.
			obj = obj.transform.Find(names[i]).gameObject;
		}
		return obj;
	}

	private static string[] SpriteNames(string name)
	{
		// Sprites whose parent has this name; sprites with no parent are skipped.
		return Object.FindObjectsOfType<UISprite>().Where(s => s.transform.parent != null && s.transform.parent.name == name).Select(s => s.spriteName).ToArray();
	}

	private static T RunOf<T>() where T : GameMain
	{
		return Object.FindObjectOfType<T>();
	}

	#endregion
}
