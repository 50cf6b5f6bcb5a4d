using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game frame through the Chop training (ChopMain) and its demo (ChopDemo).</summary>
public class ChopTests
{
	// the menu's fade, a tap to end the opening direction, No to the tutorial offered on the first play, Ready and Go
	private const string START = "wait 1\nwait 2\ntap 568 320\nwait 1\nclick NoButton\nwait 5\n";
	// the finisher mark on the life bar (LifeBar at (0, -270) x1.4 on the common panel, the mark at (-140, 0))
	private const string FINISHER = "tap 372 50\n";

	[Fact]
	public void TwoFullCutsClearLevelOneWithThreeStarsAndSave()
	{
		// taps timed to the gauge's target (the seed fixes where it is): two cuts of power 5 reach the target 10
		string output = PlayerRun.FromMenu(0, "ChopScene", START + "wait 0.666\ntap 568 320\nwait 2.5308\ntap 568 320\nwait 26\nsave\n");
		Assert.Contains("sound: vc_go1", output);
		Assert.Equal(2, PlayerRun.Count(output, "sound: se_ccut"));
		Assert.DoesNotContain("sound: se_tarai", output);
		Assert.Contains("sound: se_whistle", output);
		Assert.Contains("sound: se_levelup", output);        // the next difficulty opens
		Assert.Contains("ClearTraining_0 = 1", output);
		Assert.Contains("ReviewTraining_0_0 = 3", output);
		Assert.Contains("TrainingCount = 1", output);
		Assert.Contains("NinjaPoint = 703", output);         // score 50 + 53, clear 1 x 200 x 3 stars
		Assert.Equal(1, PlayerRun.Count(output, "scene: TitleScene"));     // the end goes back
	}

	[Fact]
	public void FailedCutsDropTheTaraiTheFinisherHelpsAndRetryReloads()
	{
		// seven failed cuts (life 10 -> 3) open the finisher, which is tapped; three more failures end the life
		string output = PlayerRun.FromMenu(0, "ChopScene", START + "wait 1.2654\ntap 568 320\nwait 1.4319\ntap 568 320\nwait 1.4319\ntap 568 320\n"
			+ "wait 1.4319\ntap 568 320\nwait 1.6983\ntap 568 320\nwait 2.331\ntap 568 320\nwait 1.8648\ntap 568 320\n"
			+ "wait 1.4319\n" + FINISHER + "wait 2.2311\ntap 568 320\nwait 2.331\ntap 568 320\nwait 1.4319\ntap 568 320\n"
			+ "wait 12\nsave\nclick YesButton\nwait 2\n"
			+ "tap 568 320\nwait 1\nclick BackButton\nwait 1\nclick YesButton\nwait 1\n");
		// Ten failures in all, seven before the finisher and three after, use up all ten lives.
		Assert.Equal(10, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Equal(2, PlayerRun.Count(output, "sound: se_cut"));        // the finisher shown, then used
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_ccut"));
		Assert.Contains("sound: se_down_02", output);
		Assert.Contains("NinjaPoint = 50", output);
		Assert.DoesNotContain("ClearTraining_0", output);
		Assert.DoesNotContain("TrainingCount", output);
		Assert.Equal(2, PlayerRun.Count(output, "scene: ChopScene"));     // retry reloads the training
		Assert.Equal(1, PlayerRun.Count(output, "scene: TitleScene"));      // then its back button, yes: back
	}

	[Fact]
	public void LevelModeRisesUntilAFailureAndSavesTheRecord()
	{
		// The first argument -1 starts the level mode rather than a fixed difficulty.
		string output = PlayerRun.FromMenu(-1, "ChopScene", START + "wait 0.666\ntap 568 320\nwait 2.5308\ntap 568 320\nwait 4.662\ntap 568 320\n"
			+ "wait 3.5964\ntap 568 320\nwait 1.5984\ntap 568 320\nwait 1.5318\ntap 568 320\nwait 2.5974\ntap 568 320\n"
			+ "wait 2.331\ntap 568 320\nwait 3.996\ntap 568 320\nwait 16\nsave\nclick NoButton\nwait 1.5\n");
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_levelup"));
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_tarai"));      // one life: the first failure ends it
		Assert.Contains("sound: se_op01", output);              // a new record
		Assert.Contains("TrainingRecord_0 = 1", output);
		Assert.DoesNotContain("ClearTraining_0", output);
		Assert.Equal(1, PlayerRun.Count(output, "scene: TitleScene"));      // no retry: back to the scene before
	}

	[Fact]
	public void TheTutorialDemoPlaysByItselfAndGoesBack()
	{
		// Yes to the tutorial offered on the first play sends the run into ChopDemo.
		string output = PlayerRun.FromMenu(0, "ChopScene", "wait 1\nwait 2\ntap 568 320\nwait 1\nclick YesButton\nwait 26\n");
		string[] lines = output.Split('\n').Select(l => l.Trim()).ToArray();
		int demo = System.Array.IndexOf(lines, "scene: ChopDemo");
		// ChopScene is also loaded before the demo, so the last occurrence is the return.
		int back = System.Array.LastIndexOf(lines, "scene: ChopScene");
		Assert.True(demo > 0 && back > demo);
		// Take stops before the return line, so only the demo's own output is searched.
		string played = string.Join("\n", lines.Skip(demo).Take(back - demo));
		Assert.Contains("sound: se_ncut", played);
		Assert.Contains("sound: se_tarai", played);
		// Whole lines are compared, so a longer sound name that holds se_ccut is not counted.
		Assert.Equal(2, played.Split('\n').Count(l => l == "sound: se_ccut"));  // a full cut and the finisher
	}
}
