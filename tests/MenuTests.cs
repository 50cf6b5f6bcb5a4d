/*
 * Drives the player through menu scenarios and checks the printed output: scenes loaded, sounds
 * played, objects shown, errors reported and save values written. Each test builds one
 * newline-separated command script from shared fragments. The script is fed through HookReader,
 * which passes lines on one at a time and turns "@points N" lines into a direct point grant at
 * that point in the run. Tests that pass "--save" share m_save, so a later run in the same test
 * reads what an earlier "save" command wrote.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

/// <summary>The menu scene: from the title to the trainings and back.</summary>
public class MenuTests : IDisposable
{
	// the first boot's description closed, then the menu buttons come on
	private const string CLOSE_HELP = "wait 1\nclick HelpCloseButton\nwait 2\n";
	// the training select open, then the training's makimono and its difficulty scroll
	private const string OPEN_TRAINING = "click TrainingButton\nwait 1.5\n";
	/// <summary>
	/// Button_01 opens Chop: after it, icon_01 leads to ChopScene and the Chop clear is saved under
	/// ClearTraining_0.
	/// </summary>
	private const string OPEN_CHOP = OPEN_TRAINING + "click Button_01\nwait 1.5\n";
	private const string DIFFICULTY = "UI Root/Camera/DifficultyScrollPanel/DifficultyIcon/";
	private const string PRICE = "UI Root/Camera/CommonPanel/SelectObject/PointSprite/";
	/// <summary>
	/// The lock over Button_07; unlocking it is saved as UnlockTraining_0.
	/// </summary>
	private const string LOCK_01 = "UI Root/Camera/TrainingScrollPanel/TrainingIcon/Button_07/lock_button";

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets its own empty temp file;
	/// Dispose removes it afterwards.
	/// </summary>
	private readonly string m_save = Path.GetTempFileName();

	public void Dispose()
	{
		File.Delete(m_save);
	}

	/// <summary>Plays the commands in order; a line "@points N" gives N points to the player there.</summary>
	private string Play(string commands, params string[] args)
	{
		// The whole script goes through the reader rather than as one string, so point grants
		// happen between commands and not before the run starts.
		return PlayerRun.Play(new HookReader(commands), args);
	}

	private sealed class HookReader : TextReader
	{
		private readonly Queue<string> m_lines;

		public HookReader(string commands)
		{
			// A script ending in "\n" leaves a final empty string in the queue, which is returned
			// as an empty line.
			m_lines = new Queue<string>(commands.Split('\n'));
		}

		public override string ReadLine()
		{
			// Lines are taken lazily, one per ReadLine call, so each grant runs only once the
			// player has reached that spot in the script.
			while (m_lines.Count > 0) {
				string line = m_lines.Dequeue();
				if (line.StartsWith("@points ")) {
					// Substring(8) skips the 8 characters of "@points "; a number that does not
					// parse makes int.Parse throw inside the run.
					NinjaPointManager.Instance.addPoint(int.Parse(line.Substring(8)), false);
					continue;
				}
				return line;
			}
			// Once the queue is empty, null marks the end of input, as TextReader.ReadLine does.
			return null;
		}
	}

	[Fact]
	public void TheTitleTapFadesToTheMenuWhereTheBgmPlaysAndTheButtonsComeOn()
	{
		string output = Play("wait 6\ntap 568 320\nwait 1\nclick TrainingButton\n" + CLOSE_HELP + "show TrainingButton\nclick TrainingButton\nwait 1.5\nshow TrainingIcon\nquit\n", "TitleScene");
		Assert.Contains("scene: MenuScene", output);
		Assert.Contains("sound: bgm_menu", output);
		// under the first boot's description the buttons are still out of reach
		Assert.Contains("error: 'TrainingButton' is disabled", output);
		Assert.Contains("TrainingButton active at (440.0, 210.0, 0.0)", output);
		Assert.Contains("TrainingIcon active at (0.0, 0.0, 0.0)", output);   // the click reached it: the training scroll came in
		Assert.DoesNotContain("error: Object", output);
	}

	[Fact]
	public void ATrainingClearedFromTheMenuReturnsToItWithTheClearTheStarsAndTheDemo()
	{
		// Chop level 1 cleared with two full cuts (taps timed to its gauge, as in ChopTests), then the result goes back
		string output = Play(CLOSE_HELP + OPEN_CHOP + "click icon_02\nwait 3\ntap 568 320\nwait 1\nclick NoButton\nwait 5\n"
			+ "wait 0.666\ntap 568 320\nwait 2.5308\ntap 568 320\nwait 26\n" + OPEN_CHOP
			+ "show " + DIFFICULTY + "icon_02/Clear\nshow " + DIFFICULTY + "icon_02/StartParent/Star03\nshow " + DIFFICULTY + "icon_03/Black\n"
			+ "show DemoButton\nsave\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("ClearTraining_0 = 1", output);
		// Only the output after the last menu load is checked, so matches from the first visit,
		// before the training, cannot satisfy these asserts.
		string back = output.Substring(output.LastIndexOf("scene: MenuScene"));
		Assert.Contains("sound: se_levelup", back);          // the rank-up of the new level
		Assert.Contains("Clear active", back);
		Assert.Contains("Star03 active at (30.0, -90.0, 0.0) [Transform, UISprite] sprite 'br_star02_s'", back);
		Assert.Contains("Black inactive", back);             // the next difficulty is open
		Assert.Contains("DemoButton active", back);
		Assert.Contains("RankUpLevel = 1", back);
	}

	[Fact]
	public void AnUnplayedTrainingsMakimonoHasNoDemoButtonAndItsFirstIconIsTheLevelMode()
	{
		// Set to a value the click cannot produce, so the -1 checked below must come from choosing
		// icon_01 and not from an earlier test.
		GameDifficulty.NowDifficulty = 5;
		string output = Play(CLOSE_HELP + OPEN_CHOP + "show Makimono\nshow DemoButton\nclick icon_01\nwait 1\nquit\n", "MenuScene");
		Assert.Contains("Makimono active", output);
		Assert.Contains("sprite 'br_training_01'", output);
		Assert.Contains("DemoButton inactive", output);
		Assert.Contains("scene: ChopScene", output);
		Assert.Equal(-1, GameDifficulty.NowDifficulty);
	}

	[Fact]
	public void EnoughPointsUnlockATrainingAndSaveIt()
	{
		// The granted 6000 points cover the 5000 price and leave 1000, which the label shows as
		// '1,000pt' and the save as NinjaPoint = 1000.
		string output = Play(CLOSE_HELP + "@points 6000\n" + OPEN_TRAINING + "click " + LOCK_01 + "\nwait 1\n"
			+ "show " + PRICE + "num_5\nshow " + PRICE + "num_minus\nclick YesButton\nwait 4\nshow PointLabel\nshow " + LOCK_01 + "\nclick Button_07\nwait 1\nshow Makimono\nsave\nquit\n",
			"--save", m_save, "MenuScene");
		// the price, drawn as -5000 in the select window
		Assert.Contains("num_5 active", output);
		Assert.Contains("num_minus active", output);
		Assert.Contains("sound: se_op04", output);
		Assert.Contains("PointLabel active at (0.0, 0.0, 0.0) [Transform, UILabel, PointLabel] text '1,000pt'", output);
		Assert.Contains("error: no object '" + LOCK_01 + "'", output);     // the lock is gone
		Assert.Contains("Makimono active at (-360.0, -80.0, 0.0) [Transform, UISprite, TweenPosition] sprite 'br_training_07'", output);
		Assert.Contains("UnlockTraining_0 = 1", output);
		Assert.Contains("NinjaPoint = 1000", output);
	}

	[Fact]
	public void AnUnlockWithoutEnoughPointsIsRefused()
	{
		// With 4000 points the 5000 price cannot be paid: the notice appears, and the saved points
		// stay at 4000 with no unlock written.
		string output = Play(CLOSE_HELP + "@points 4000\n" + OPEN_TRAINING + "click " + LOCK_01 + "\nwait 1\nclick YesButton\nwait 1\nshow PointNotice\nclick NoButton\nwait 1\nsave\nquit\n",
			"--save", m_save, "MenuScene");
		Assert.Contains("PointNotice active", output);
		Assert.DoesNotContain("UnlockTraining_0", output);
		Assert.Contains("NinjaPoint = 4000", output);
	}

	[Fact]
	public void BackGoesFromDifficultyToTrainingToMenuToTitle()
	{
		string output = Play("wait 6\ntap 568 320\nwait 3\n" + CLOSE_HELP + OPEN_CHOP
			+ "click BackButton\nwait 2\nshow Makimono\nclick BackButton\nwait 2\nshow TrainingIcon\nshow TrainingButton\nclick BackButton\nwait 2\nquit\n", "TitleScene");
		Assert.Contains("Makimono inactive", output);
		Assert.Contains("TrainingIcon active at (1200.0, 0.0, 0.0)", output);
		Assert.Contains("TrainingButton active at (440.0, 210.0, 0.0)", output);
		// One TitleScene load is the start of the run and the other is the last Back from the
		// menu.
		Assert.Equal(2, output.Split("scene: TitleScene").Length - 1);
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void TheFirstBootShowsTheDescriptionOnceAndSavesIt()
	{
		string first = Play("wait 1\nshow HelpTitle\nclick HelpCloseButton\nwait 1\nsave\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("HelpTitle active at (0.0, 0.0, 0.0) [Transform, UILabel, UILocalize] text 'ようこそ'", first);
		Assert.Contains("FirstBoot = 1", first);
		// The second run reads the save written by the first, so FirstBoot is 1, the description
		// stays closed and the button click succeeds.
		string second = Play("wait 2\nshow HelpWindow\nclick TrainingButton\nwait 1\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("HelpWindow inactive", second);
		Assert.DoesNotContain("error", second);
	}

	[Fact]
	public void TheDifficultiesOpenUpToTheClearedOneWithTheirStars()
	{
		// as a training leaves it: Chop cleared up to its 2nd difficulty, 3 and 2 stars, the level risen since the last menu
		File.WriteAllText(m_save, "FirstBoot\tint\t1\nRankUpLevel\tint\t0\nClearTraining_0\tint\t2\nReviewTraining_0_0\tint\t3\nReviewTraining_0_1\tint\t2\n");
		// The first TrainingButton click lands during the rank-up and is refused; after the
		// 2.5-second wait, the click inside OPEN_CHOP goes through.
		string output = Play("wait 0.5\nshow RankUp\nclick TrainingButton\nwait 2.5\n" + OPEN_CHOP
			+ "show " + DIFFICULTY + "icon_03/Clear\nshow " + DIFFICULTY + "icon_03/StartParent/Star02\nshow " + DIFFICULTY + "icon_03/StartParent/Star03\n"
			+ "show " + DIFFICULTY + "icon_04/Clear\nshow " + DIFFICULTY + "icon_05/Black\nclick icon_05\nclick icon_04\nwait 1\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("sound: se_levelup", output);
		Assert.Contains("RankUp active", output);
		// the rank-up holds the menu buttons back until it ends
		Assert.Contains("error: 'TrainingButton' is disabled", output);
		Assert.Contains("Clear active at (0.0, 0.0, 0.0) [Transform, UISprite] sprite 'br_clear'", output);
		Assert.Contains("Star02 active at (0.0, -90.0, 0.0) [Transform, UISprite] sprite 'br_star02_s'", output);
		Assert.Contains("Star03 active at (30.0, -90.0, 0.0) [Transform, UISprite] sprite 'br_star01_s'", output);
		Assert.Contains("Clear inactive", output);
		Assert.Contains("Black active", output);              // past the next difficulty: locked
		Assert.Contains("error: 'icon_05' is disabled", output);
		Assert.Contains("scene: ChopScene", output);
		// icon_05 is disabled, so the value comes from icon_04. Together with icon_01 giving -1,
		// icon_04 giving 2 matches the difficulty being the icon number less two.
		Assert.Equal(2, GameDifficulty.NowDifficulty);
	}

	[Fact]
	public void APlayedTrainingsDemoButtonOpensItsDemoWhichReturnsToTheMenu()
	{
		// TrainingFirst_0 marks Chop as played before, which is what makes its demo button appear.
		File.WriteAllText(m_save, "FirstBoot\tint\t1\nTrainingFirst_0\tint\t1\n");
		string output = Play("wait 2\n" + OPEN_CHOP + "show DemoButton\nclick DemoTrainingButton\nwait 28\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("DemoButton active at (-494.0, -80.0, 0.0)", output);
		Assert.Contains("scene: ChopDemo", output);
		// One MenuScene load opens the run and the other is the return from the demo.
		Assert.Equal(2, output.Split("scene: MenuScene").Length - 1);
	}
}
