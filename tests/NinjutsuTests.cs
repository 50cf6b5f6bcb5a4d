using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The Egg, Maki and Ninja trainings and the Maki and Ninja demos, played through the player.</summary>
public class NinjutsuTests
{
	#region how a training is reached and started

	/// <summary>A tap skips the opening direction; the first play asks about the demo: no; then Ready, Go.</summary>
	private const string START = "wait 3\ntap 568 320\nwait 1\nclick NoButton\nwait 4.5\n";

	/// <summary>The finisher mark of the life bar (LifeBar prefab's light under the common panel), on screen.</summary>
	private const string FINISHER_TAP = "tap 372 50\n";

	/// <summary>
	/// Read after the player has quit, from the LifeBar left in its last scene. One tub takes it
	/// from 10 to 9.
	/// </summary>
	private static int LifePoint()
	{
		return UnityEngine.Object.FindObjectOfType<LifeBar>().LifePoint;
	}

	#endregion

	#region Egg

	/// <summary>Where the eggs stop, on screen: EggObject's ten places (5 up, 5 down) under the back camera.</summary>
	private static readonly int[,] EGG_PLACES = {
		{ 468, 444 }, { 618, 444 }, { 768, 444 }, { 923, 444 }, { 1088, 444 },
		{ 468, 164 }, { 618, 164 }, { 768, 164 }, { 923, 164 }, { 1088, 164 },
	};

	/// <summary>Taps every egg place in turn, rounds times, each tap a second finger while a first is held on nothing.</summary>
	private static string EggTaps(int rounds)
	{
		// x 40 lies left of every egg place (the lowest is 468), so the held finger never breaks
		// an egg itself.
		const string heldFinger = "touch 40 320\n";
		var s = new StringBuilder();
		for (int r = 0; r < rounds; r++) {
			for (int i = 0; i < EGG_PLACES.GetLength(0); i++) {
				// 12 rounds of 10 places give 120 taps, each after a new touch of the held finger.
				s.Append(heldFinger).Append("tap ").Append(EGG_PLACES[i, 0]).Append(' ').Append(EGG_PLACES[i, 1]).Append('\n');
			}
		}
		return s.ToString();
	}

	[Fact]
	public void EggTapsAsSecondFingersBreakEggsUntilTheTrainingIsClearedAndSaved()
	{
		// Difficulty 0 is the first one. The 20 s wait lets the whistle, the result and the return
		// to the title come before the save.
		string output = PlayerRun.FromMenu(0, "EggScene", "wait 1\n" + START + EggTaps(12) + "wait 20\nsave\n");
		Assert.True(PlayerRun.Count(output, "sound: se_egg_02") >= 10);
		Assert.Equal(0, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Contains("sound: se_whistle", output);
		// 10 eggs at combo 1..10: 20 points, and 600 for a clear of difficulty 1 with 3 stars
		Assert.Contains("NinjaPoint = 620", output);
		Assert.Contains("ClearTraining_8 = 1", output);
		Assert.Contains("ReviewTraining_8_0 = 3", output);
		Assert.Contains("TrainingCount = 1", output);
		Assert.Equal(1, PlayerRun.Count(output, "scene: TitleScene"));
	}

	[Fact]
	public void EggFiveMissedEggsDropATubAndCostALife()
	{
		// With no taps, five eggs pass in 9 s and one tub drops.
		string output = PlayerRun.FromMenu(0, "EggScene", "wait 1\n" + START + "wait 9\nsave\n");
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Equal(9, LifePoint());
	}

	[Fact]
	public void EggInLevelModeOneLostLifeEndsTheTrainingWithARetry()
	{
		// -1 is level mode. YesButton on the retry result reloads the scene, so EggScene is
		// entered twice.
		string output = PlayerRun.FromMenu(-1, "EggScene", "wait 1\n" + START + "wait 16\nshow YesButton\nclick YesButton\nwait 1\nsave\n");
		Assert.Contains("sound: se_whistle", output);
		Assert.Contains("sprite 'br_retry'", output);
		Assert.Equal(2, PlayerRun.Count(output, "scene: EggScene"));
	}

	#endregion

	#region Maki

	/// <summary>A swipe from the middle toward one of TouchInput's directions (0 right, counterclockwise by 45 degrees).</summary>
	private static string Swipe(int direction)
	{
		// Only indexes 0 to 7 are valid. For example, direction 3 gives (-100, 100), a swipe from
		// 568,320 to 468,420. A larger y is up, since direction 2 is (0, 100).
		int dx = new[] { 100, 100, 0, -100, -100, -100, 0, 100 }[direction];
		int dy = new[] { 0, 100, 100, 100, 0, -100, -100, -100 }[direction];
		return "touch 568 320\nmove " + (568 + dx) + " " + (320 + dy) + "\nrelease\nwait 0.3\n";
	}

	private static string Swipes(params int[] directions)
	{
		return string.Concat(directions.Select(Swipe));
	}

	/// <summary>The straws' arrows of the first trucks with the player's seed 0 (the straws take Random after the swipes).</summary>
	private static readonly int[][] TRUCKS = { new[] { 7, 0, 5 }, new[] { 5, 0, 3 }, new[] { 3, 1, 1 }, new[] { 5, 4, 1 } };

	/// <summary>After the last straw of a truck: it drives off and the next one comes.</summary>
	private const string NEXT_TRUCK = "wait 1.2\n";

	[Fact]
	public void MakiSwipesAlongTheArrowsCutTheStrawsUntilTheTrainingIsClearedAndSaved()
	{
		// TRUCKS[0] has three arrows, and the second truck's first two are 5 and 0. That makes
		// five cuts, the five se_ncut_02 checked.
		string output = PlayerRun.FromMenu(0, "MakiScene", "wait 1\n" + START + Swipes(TRUCKS[0]) + NEXT_TRUCK + Swipes(5, 0) + "wait 25\nsave\n");
		Assert.Equal(5, PlayerRun.Count(output, "sound: se_ncut_02"));
		Assert.Equal(0, PlayerRun.Count(output, "sound: se_tarai"));
		// 5 straws at combo 1..5: 7 points, and 600 for a clear of difficulty 1 with 3 stars
		Assert.Contains("NinjaPoint = 607", output);
		Assert.Contains("ClearTraining_2 = 1", output);
		Assert.Contains("ReviewTraining_2_0 = 3", output);
		Assert.Equal(1, PlayerRun.Count(output, "scene: TitleScene"));
	}

	[Fact]
	public void MakiAWrongSwipeCostsALifeAndAnUpOrDownSwipeIsNoCut()
	{
		// arrows 7, 0: a right swipe first is wrong; then 7 cuts, a down swipe does nothing, 0 cuts
		string output = PlayerRun.FromMenu(0, "MakiScene", "wait 1\n" + START + Swipe(0) + "wait 1.2\n" + Swipe(7) + Swipe(6) + "wait 0.5\n" + Swipe(0) + "save\n");
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Equal(2, PlayerRun.Count(output, "sound: se_ncut_02"));
		Assert.Equal(3, PlayerRun.Count(output, "sound: se_shot"));
		Assert.Equal(9, LifePoint());
	}

	[Fact]
	public void MakiSwipesQueuedWhileACutIsMadeAreEachCutInTurn()
	{
		// arrows 7, 0, 5: one drag turns 7 (cut at once), then 5 and 0 while the cut is made; the newest is taken first
		string output = PlayerRun.FromMenu(0, "MakiScene", "wait 1\n" + START + "touch 568 320\nmove 668 220\nmove 568 120\nmove 668 120\nrelease\nwait 1\n");
		Assert.Equal(3, PlayerRun.Count(output, "sound: se_ncut_02"));
		Assert.Equal(0, PlayerRun.Count(output, "sound: se_tarai"));
	}

	[Fact]
	public void MakiNineCutsInARowReadyTheFinisherWhoseTapCutsAWholeTruck()
	{
		// Three trucks of three straws give nine cuts in a row. The "wait 1" before START is added
		// below.
		string commands = START + Swipes(TRUCKS[0]) + NEXT_TRUCK + Swipes(TRUCKS[1]) + NEXT_TRUCK + Swipes(TRUCKS[2]) + NEXT_TRUCK;
		// Level mode (-1). The finisher is tapped once the fourth truck has come.
		string output = PlayerRun.FromMenu(-1, "MakiScene", "wait 1\n" + commands + FINISHER_TAP + "wait 1.5\nshow Straw_B_3\nsave\n");
		// the finisher mark lights (se_cut) and goes when tapped (se_cut)
		Assert.Equal(2, PlayerRun.Count(output, "sound: se_cut"));
		Assert.Equal(9, PlayerRun.Count(output, "sound: se_ncut_02"));
		Assert.Equal(0, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_ccut"));
		// the finisher's cut shows every straw of the fourth truck broken straight
		Assert.Matches("Straw_B_3 active .* sprite 'st03_straw_b00'", output);
	}

	#endregion

	#region Ninja

	/// <summary>Where the five ninjas stand on screen, as the second camera (Scenes.NINJA_CAMERA_POS) sees them.</summary>
	private static readonly int[,] NINJA_PLACES = { { 734, 202 }, { 447, 202 }, { 890, 459 }, { 779, 445 }, { 488, 410 } };

	private static string NinjaTaps(int rounds)
	{
		var s = new StringBuilder();
		for (int r = 0; r < rounds; r++) {
			for (int i = 0; i < NINJA_PLACES.GetLength(0); i++) {
				// 5 places a round, so 30 rounds give 150 taps.
				s.Append("tap ").Append(NINJA_PLACES[i, 0]).Append(' ').Append(NINJA_PLACES[i, 1]).Append('\n');
			}
		}
		return s.ToString();
	}

	[Fact]
	public void NinjaTapsCutTheNinjasUntilTheTrainingIsClearedAndSaved()
	{
		// The same reward as Egg: 620 points for the clear with 3 stars.
		string output = PlayerRun.FromMenu(0, "NinjaScene", "wait 1\n" + START + NinjaTaps(30) + "wait 20\nsave\n");
		Assert.True(PlayerRun.Count(output, "sound: se_ncut_03") >= 10);
		Assert.Equal(0, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Contains("NinjaPoint = 620", output);
		Assert.Contains("ClearTraining_3 = 1", output);
		Assert.Contains("ReviewTraining_3_0 = 3", output);
		Assert.Contains("TrainingCount = 1", output);
	}

	[Fact]
	public void NinjaFiveNinjasLeftGoDropATubAndCostALife()
	{
		// No taps for 9 s: five ninjas go, one tub drops and one life is lost.
		string output = PlayerRun.FromMenu(0, "NinjaScene", "wait 1\n" + START + "wait 9\nsave\n");
		Assert.Equal(0, PlayerRun.Count(output, "sound: se_ncut_03"));
		Assert.Equal(1, PlayerRun.Count(output, "sound: se_tarai"));
		Assert.Equal(9, LifePoint());
	}

	#endregion

	#region demos

	[Fact]
	public void MakiDemoPlaysByItselfAndEndsBackInTheTraining()
	{
		// the first play of the training offers the demo
		string output = PlayerRun.Play("wait 3\ntap 568 320\nwait 1\nclick YesButton\nwait 22\nquit\n", "MakiScene");
		// Only the text from the demo's scene entry on is checked, so the training's own sounds
		// before it don't count. If the entry is missing, IndexOf gives -1 and Substring throws.
		string demo = output.Substring(output.IndexOf("scene: MakiDemo", StringComparison.Ordinal));
		Assert.Contains("sound: se_ncut_02", demo);
		Assert.Contains("sound: se_tarai", demo);
		Assert.Contains("sound: se_ccut", demo);
		Assert.Contains("scene: MakiScene", demo);
	}

	[Fact]
	public void NinjaDemoPlaysByItselfAndEndsBackInTheTraining()
	{
		string output = PlayerRun.Play("wait 3\ntap 568 320\nwait 1\nclick YesButton\nwait 26\nquit\n", "NinjaScene");
		string demo = output.Substring(output.IndexOf("scene: NinjaDemo", StringComparison.Ordinal));
		Assert.Contains("sound: se_ncut_03", demo);
		Assert.Contains("sound: se_ccut", demo);
		Assert.Contains("scene: NinjaScene", demo);
	}

	[Fact]
	public void ATouchEndsADemo()
	{
		// The tap at 3 s ends the demo before any ninja is cut. FromMenu's navigation then leads
		// back to the title.
		string output = PlayerRun.FromMenu(-1, "NinjaDemo", "wait 1\nwait 2\ntap 568 320\nwait 1\nsave\n");
		Assert.Equal(1, PlayerRun.Count(output, "scene: TitleScene"));
		Assert.DoesNotContain("sound: se_ncut_03", output);
	}

	#endregion
}
