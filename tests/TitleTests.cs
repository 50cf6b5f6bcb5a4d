/*
 * Checks the title scene, touch input, the scene navigator, the demos and the save data by driving
 * a player run and reading its logged sound and scene lines. PlayerRun.Play runs a whole script
 * and returns the finished log. PlayerRun.Load starts a scene and returns the live log, which the
 * tests then step frame by frame through EngineHost.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class TitleTests
{
	[Fact]
	public void TheLogoAnimatesThenATapLeadsToTheMenuThroughTheFade()
	{
		string output = PlayerRun.Play("wait 6\ntap 568 320\nwait 3\nquit\n", "TitleScene");
		// The whole sequence must appear as one substring in this order: the opening sounds, then
		// the tap's se_ok, then the switch to MenuScene.
		Assert.Contains("scene: TitleScene\nsound: se_quake\nsound: se_op01\nsound: se_op02\nsound: se_op03\nsound: se_warp\nsound: vc_title1\nsound: bgm_title\nsound: se_ok\nscene: MenuScene\n", output);
	}

	[Fact]
	public void ATapWhileTheLogoAnimatesSkipsToItsEnd()
	{
		// The tap one second in comes before se_op01, and each show command logs whether that
		// object is active.
		string output = PlayerRun.Play("wait 1\ntap 568 320\nshow Logo04\nshow Label\nquit\n", "TitleScene");
		Assert.DoesNotContain("sound: se_op01", output);
		Assert.Contains("sound: vc_title1\nsound: bgm_title\n", output);
		Assert.Contains("Logo04 active", output);
		Assert.Contains("Label active", output);
		// The skipping tap must not also count as the tap that leads to the menu.
		Assert.DoesNotContain("se_ok", output);
	}

	[Theory]
	[InlineData(700, 300, 0)]
	[InlineData(620, 190, 7)]     // below the start: a negative angle, turned round
	[InlineData(530, 310, -1)]    // too short for a swipe
	public void ASwipeIsJudgedWhenTheFingerLiftsByItsDirection(float x, float y, int direction)
	{
		PlayerRun.Load("TitleScene");
		// Each target is measured from this start: (700,300) is 200 px right, and (530,310) is
		// only 30 px right and 10 px down.
		int finger = EngineHost.TouchBegin(new Vector2(500, 300));
		EngineHost.Frame();
		Assert.True(TouchInput.checkTouch());
		// No direction is judged while the finger is still down.
		Assert.Equal(-1, TouchInput.checkSwipeDirection());
		EngineHost.TouchMove(finger, new Vector2(x, y));
		EngineHost.Frame();
		Assert.False(TouchInput.checkTouch());
		EngineHost.TouchEnd(finger);
		EngineHost.Frame();
		Assert.True(TouchInput.checkTouchEnded());
		Assert.Equal(direction, TouchInput.checkSwipeDirection());
	}

	[Fact]
	public void TheNavigaterFadesKeepsTheHistoryAndGoesBack()
	{
		StringWriter output = PlayerRun.Load("TitleScene");
		MyNavigater.Instance.NextScene("TitleScene");
		Assert.True(MyNavigater.Instance.FadeFlg);
		EngineHost.RunFor(0.1f);
		// After 0.1 s the fade is still running, so the scene has not loaded again; se_quake lines
		// are dropped so they cannot sit between two scene lines.
		Assert.DoesNotContain("scene: TitleScene\nscene: TitleScene", output.ToString().Replace("sound: se_quake\n", ""));
		EngineHost.RunFor(1f);
		Assert.False(MyNavigater.Instance.FadeFlg);
		Assert.Equal(1, MyNavigater.Instance.ViewCnt);
		MyNavigater.Instance.BackScene(0);
		EngineHost.RunFor(1f);
		Assert.Equal(0, MyNavigater.Instance.ViewCnt);
		// Three loads: the first one, NextScene and BackScene.
		Assert.Equal(3, output.ToString().Split("scene: TitleScene").Length - 1);
	}

	[Theory]
	[InlineData("MakiDemo")]
	[InlineData("NinjaDemo")]
	[InlineData("BalloonDemo")]
	[InlineData("BeerDemo")]
	[InlineData("RunDemo")]
	[InlineData("BattingDemo")]
	[InlineData("BuildDemo")]
	[InlineData("OkeDemo")]
	public void ADemoStartedDirectlyPlaysItsScriptedMissWithoutTheLevelModeThenGoesBackToTheTitle(string demo)
	{
		string output = PlayerRun.Play("wait 45\nquit\n", demo);
		Assert.Contains("sound: se_tarai", output);
		Assert.DoesNotContain("sound: se_whistle", output);   // no level mode end
		Assert.Contains("scene: TitleScene", output);
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void SaveDataKeepsWhatWasSavedAcrossStarts()
	{
		string save = Path.GetTempFileName();
		// Loading again with the same file stands for a restart of the game.
		PlayerRun.Load("TitleScene", save);
		SaveData.saveClearTraining(3, 5);
		SaveData.saveReviewTraining(3, 4, 2);
		SaveData.saveTrainingCount();
		PlayerRun.Load("TitleScene", save);
		Assert.Equal(5, SaveData.loadClearTraining(3));
		Assert.Equal(2, SaveData.loadReviewTraining(3, 4));
		// An index that was never saved reads as 0.
		Assert.Equal(0, SaveData.loadReviewTraining(3, 3));
		Assert.Equal(1, SaveData.loadTrainingCount());
		File.Delete(save);
	}
}
