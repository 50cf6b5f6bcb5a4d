using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

/// <summary>The menu's dress, body, room, pat, status, camera, view, option, help and share.</summary>
public class MenuCustomTests : IDisposable
{
	// a menu past its first boot, the menu buttons in
	private const string SEEN = "FirstBoot\tint\t1\n";
	private const string START = "wait 2\n";
	private const string DRESS = "UI Root/Camera/CustomPanel/CustomDress/panel_parent/";

	/// <summary>
	/// xUnit builds a new instance for each test and disposes it after, so every test gets its own
	/// save file, created empty by GetTempFileName.
	/// </summary>
	private readonly string m_save = Path.GetTempFileName();

	public void Dispose()
	{
		File.Delete(m_save);
	}

	/// <summary>Plays the commands from the menu with a save that holds these lines (key, type, value).</summary>
	private string Play(string saved, string commands, string scene = "MenuScene")
	{
		// Overwritten on each Play. Save lines are key, type and value split by tabs. Later runs
		// in a test pass m_save again to read what the first run saved.
		File.WriteAllText(m_save, saved);
		// quit is appended so the player always ends after the given commands.
		return PlayerRun.Play(commands + "quit\n", "--save", m_save, scene);
	}

	/// <summary>A finger put down, moved by (dx, dy) in steps of a frame, held still a moment, lifted.</summary>
	private static string Drag(float x, float y, float dx, float dy, int steps = 16)
	{
		var text = new StringBuilder("touch " + x + " " + y + "\n");
		for (int i = 1; i <= steps; i++) {
			// dx * i / steps is float, so the last move lands on (x + dx, y + dy).
			text.Append("move " + (x + dx * i / steps) + " " + (y + dy * i / steps) + "\n");
		}
		return text.Append("wait 0.3\nrelease\nwait 0.5\n").ToString();
	}

	private static GameObject Find(string name)
	{
		return Program.Find(name);
	}

	#region dress

	// the dress scroll lies right of the screen's middle: a drag up or down picks the category, left or right the part
	private static string Category(int up) { return Drag(800f, up > 0 ? 150f : 500f, 0f, 136f * up); }
	/// <summary>
	/// Each 136 pixels is one step. Category(2) runs from y 150 to 150 + 272 = 422, and
	/// Category(-3) from 500 to 500 - 408 = 92. NextPart drags the same 136 pixels left.
	/// </summary>
	private static string NextPart() { return Drag(800f, 320f, -136f, 0f); }

	[Fact]
	public void AnOwnedClothPutOnInTheDressScrollIsWornAndSavedAndOneNotOwnedIsNotInTheScroll()
	{
		// body cloth 3 bought: the body category holds the worn 0 and 3; past 3 the scroll stops, cloth 4 and 5 never come on
		string output = Play(SEEN + "PartsFlg_2_3\tint\t1\n", START + "click DressButton\nwait 1\n" + Category(2) + NextPart() + NextPart() + NextPart()
			+ "show " + DRESS + "body_Icon/icon_02\nshow " + DRESS + "body_Icon/icon_03\nshow dr_cloth_03\nshow dr_cloth_00\nshow dr_cloth_04\nshow dr_cloth_05\nsave\n");
		Assert.Contains("icon_02 active at (0.0, 0.0, 0.0) [Transform, UISprite] sprite 'dr_cloth_04'", output);   // the icons count from 1
		// Only the worn 0 and the owned 3 have icons, so there is no third.
		Assert.Contains("error: no object '" + DRESS + "body_Icon/icon_03'", output);
		Assert.Contains("sound: se_cloth", output);
		Assert.Contains("dr_cloth_03 active", output);
		Assert.Contains("dr_cloth_00 inactive", output);
		Assert.Contains("dr_cloth_04 inactive", output);
		Assert.Contains("dr_cloth_05 inactive", output);
		Assert.Contains("ClothParts_cloth_body = 3", output);

		// Loads the menu again from the file written above, to see the cloth come back.
		PlayerRun.Load("MenuScene", m_save);
		EngineHost.Frame();
		Assert.True(Find("dr_cloth_03").activeSelf);
		// PartsFlg_2_3 ends as ClothNumber[2] = 3: the middle number is the category and the last
		// the cloth.
		Assert.Equal(3, GameObject.FindGameObjectWithTag("Girl_M").GetComponent<ClothManager>().ClothNumber[2]);
	}

	[Fact]
	public void AnOwnedHairColourChangesTheHairTextureAndIsSaved()
	{
		// three categories down from the head is the hair colour (the scroll wraps round); colour 4 owned
		string output = Play(SEEN + "PartsFlg_8_4\tint\t1\n", START + "click DressButton\nwait 1\n" + Category(-3) + NextPart() + "save\n");
		// PartsFlg_8_4 unlocked colour 4, which is saved under BodyColor_1.
		Assert.Contains("BodyColor_1 = 4", output);
		Assert.Equal("dr_hairc_04", Find("hair_00").GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
		Assert.Equal("dr_hairc_04", Find("hair_head").GetComponent<SkinnedMeshRenderer>().material.mainTexture.name);
	}

	#endregion

	#region body

	// slider n (1..7) of the body panel: 400 pixels from x 67.5, its row at this height
	private static float SliderY(int n) { return 553f - 80f * (n - 1); }

	[Fact]
	public void ABodySliderMovesItsBonesSavesOnReleaseAndLoadsAtTheNextStart()
	{
		// the height slider to 3/4, the leg slider to its left end
		string output = Play(SEEN, START + "click BodyButton\nwait 1.5\n" + Drag(267.5f, SliderY(1), 100f, 0f, 4) + Drag(267.5f, SliderY(7), -250f, 0f, 4) + "save\n");
		Assert.Contains("BodySlider_0 = 0.75", output);
		Assert.Contains("BodySlider_6 = 0", output);
		GameObject girl = GameObject.FindGameObjectWithTag("Girl_M");
		Assert.Equal(0.375f, girl.transform.localPosition.y, 3);       // half way up: half of her 0.75 rise
		Assert.Equal(1.047f, girl.transform.Find("Bone/Spine_Dummy").localScale.x, 3);
		Assert.Equal(0.9f, girl.transform.Find("Bone/Spine_Dummy/Pelvis/Thigh_L").localScale.x, 3);

		PlayerRun.Load("MenuScene", m_save);
		EngineHost.Frame();
		girl = GameObject.FindGameObjectWithTag("Girl_M");
		Assert.Equal(0.75f, girl.GetComponent<HeightSlider>().SliderParam);
		Assert.Equal(0f, girl.GetComponent<LegSlider>().SliderParam);
		Assert.Equal(0.75f, Find("Slider01").GetComponent<UISlider>().sliderValue);
		Assert.Equal(0.375f, girl.transform.localPosition.y, 3);
	}

	[Fact]
	public void TheEyeSliderBelowItsMiddleSetsTheEyelidsOnceAndTheyStay()
	{
		// the eye slider saved at its left end: the eyelids take their whole closing offset (the right one's as given, the left mirrored)
		Play(SEEN + "BodySlider_2\tfloat\t0\n", START + "wait 1\n");
		Assert.Equal(-0.0873f, Find("Eyeline_UR1").transform.localPosition.x, 4);
		Assert.Equal(0.0873f, Find("Eyeline_UL1").transform.localPosition.x, 4);
		Assert.Equal(0.1213f, Find("Eyeline_UL1").transform.localPosition.y, 4);
	}

	#endregion

	#region room

	[Fact]
	public void AnOwnedRoomPartIsTakenAwayAndPutBackAndItsPlaceIsSaved()
	{
		// room part 4 bought (it stands in the room); part 1 not
		string output = Play(SEEN + "PartsFlg_6_3\tint\t1\n", START + "show RoomItem_04\nshow RoomItem_01\nclick RoomButton\nwait 1.5\n"
			+ "show RoomItemButton_01\nclick RoomItemButton_04\nwait 0.2\nshow RoomItem_04\nsave\n");
		Assert.Contains("RoomItem_04 active", output);
		Assert.Contains("RoomItem_01 inactive", output);
		Assert.Contains("RoomItemButton_01 inactive", output);     // a part not owned has no button
		// RoomItem_04 was shown active before, so only output after the removal's sound is
		// searched.
		Assert.Contains("RoomItem_04 inactive", output.Substring(output.IndexOf("sound: se_cancel")));
		Assert.Contains("RoomParts_3 = 0", output);

		// A second run on the same save, where the part starts away and is put back.
		string next = PlayerRun.Play(START + "show RoomItem_04\nclick RoomButton\nwait 1.5\nclick RoomItemButton_04\nwait 0.2\nshow RoomItem_04\n"
			+ "click BackButton\nwait 1\nclick RoomItemButton_04\nsave\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("RoomItem_04 inactive", next);
		Assert.Contains("RoomItem_04 active", next.Substring(next.IndexOf("sound: se_ok")));
		Assert.Contains("RoomParts_3 = 1", next);
		Assert.Contains("error: 'RoomItemButton_04' is disabled", next);   // back in the menu its button is out of reach
	}

	#endregion

	#region pat

	private const string PAT = START + "click PatButton\nwait 1.5\n";

	/// <summary>A finger on the girl's head stroking it side to side for this many frames.</summary>
	private static string Stroke(int frames)
	{
		var text = new StringBuilder("touch 568 470\n");
		for (int i = 1; i <= frames; i++) {
			// i % 2 alternates 668 and 568, a 100-pixel stroke every frame.
			text.Append("move " + (568 + (i % 2) * 100) + " 470\n");
		}
		return text.Append("release\n").ToString();
	}

	[Fact]
	public void StrokingTheHeadPlaysHerReactionAndEmotionCountsThePatAndEndsTheMode()
	{
		string output = Play(SEEN, PAT + "show MainCamera\nshow PatFinger\n" + Stroke(60) + "wait 0.1\nshow Emotion_03\nsave\nwait 1\nshow MainCamera\n");
		Assert.Contains("MainCamera active at (-8.0, 11.5, -3.0)", output);         // the camera comes to her head
		Assert.Contains("PatFinger active", output);                                 // the stroke tutorial
		Assert.Contains("sound: se_pat", output);
		Assert.Contains("PatTime:1.99", output);
		Assert.Contains("Judg No:1", output);
		Assert.Contains("Emotion_03 active", output);
		Assert.Contains("PatCount = 1", output);
		Assert.Contains("MainCamera active at (0.0, 10.0, -15.0)", output);        // and goes back
		Assert.True(Find("Girl").GetComponent<Animation>().IsPlaying("Nade_04"));          // her reaction
	}

	[Fact]
	public void ALongFastStrokeIsAnotherReaction()
	{
		// four seconds of wide strokes: fast, neither short nor long
		var text = new StringBuilder("touch 568 470\n");
		for (int i = 1; i <= 120; i++) {
			// Alternates 768 and 468, a 300-pixel stroke every frame, three times the normal one.
			text.Append("move " + (468 + (i % 2) * 300) + " 470\n");
		}
		string output = Play(SEEN, PAT + text + "release\nwait 0.1\nshow Emotion_00\n");
		Assert.Contains("PatSpeed:20", output);
		Assert.Contains("Judg No:2", output);
		Assert.True(Find("Girl").GetComponent<Animation>().IsPlaying("Nade_04"));
		Assert.Contains("Emotion_00 active", output);
	}

	[Fact]
	public void ATouchOnTheBustEndsThePatWithHerReactionAndNoPatCounted()
	{
		string output = Play(SEEN, PAT + "tap 568 220\nwait 0.1\nshow Emotion_00\nsave\n");
		Assert.Contains("Emotion_00 active", output);
		Assert.DoesNotContain("PatCount", output);
		Assert.DoesNotContain("Judg No", output);
	}

	[Fact]
	public void BackEndsThePatModeWithoutAReaction()
	{
		string output = Play(SEEN, PAT + "click BackButton\nwait 1\nshow MainCamera\nshow PatFinger\nclick PatButton\nwait 1.5\nshow MainCamera\n");
		Assert.Contains("MainCamera active at (0.0, 10.0, -15.0)", output);
		Assert.Contains("PatFinger inactive", output);
		Assert.Contains("MainCamera active at (-8.0, 11.5, -3.0)", output.Substring(output.IndexOf("PatFinger inactive")));   // and it opens again
		Assert.DoesNotContain("Judg No", output);
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void ATouchBesideTheGirlDoesNotPat()
	{
		string output = Play(SEEN, PAT + "touch 200 470\nmove 300 470\nmove 200 470\nrelease\nwait 0.5\nshow PatFinger\nsave\n");
		Assert.Contains("PatFinger active", output);
		Assert.DoesNotContain("sound: se_pat", output);
		Assert.DoesNotContain("PatCount", output);
	}

	#endregion

	#region status

	[Fact]
	public void TheStatusWindowOpensTheActionsOfTheLevelAndAnOpenActionPlaysItsMotion()
	{
		// level 10 (Chop and Maki cleared to 5): two actions open
		string output = Play(SEEN + "ClearTraining_0\tint\t5\nClearTraining_2\tint\t5\n", START + "click StatusButton\nwait 1.5\n"
			+ "show StatusWindow\nshow ActionButton_01\nshow ActionButton_02\nshow ActionButton_03\nclick ActionButton_03\n"
			+ "click ActionButton_01\nwait 0.2\nshow Emotion_03\nclick ActionButton_02\n");
		Assert.Contains("StatusWindow active at (-300.0, 0.0, 0.0)", output);
		Assert.Contains("sprite 'br_action01'", output);
		Assert.Contains("sprite 'br_action02'", output);
		Assert.Contains("ActionButton_03 active at (0.0, 0.0, 0.0) [Transform, UISprite, BoxCollider, UIButton, UIButtonMessage] sprite 'br_action_secret'", output);
		Assert.Contains("error: 'ActionButton_03' is disabled", output);
		Assert.True(Find("Girl").GetComponent<Animation>().IsPlaying("Search_01"));
		Assert.Contains("Emotion_03 active", output);
		Assert.Contains("error: 'ActionButton_02' is disabled", output);    // while she acts
	}

	[Fact]
	public void AnActionEndsInWaitingAndTheButtonsComeBack()
	{
		string output = Play(SEEN, START + "click StatusButton\nwait 1.5\nclick ActionButton_01\nwait 5\nclick ActionButton_01\nwait 0.2\nclick BackButton\nwait 1\nshow StatusWindow\n");
		// Split yields one more piece than there are matches, hence the -1.
		Assert.Equal(3, output.Split("sound: se_ok").Length - 1);   // the status button and two actions
		Assert.DoesNotContain("error", output);
		// -900 is the closed position, against -300 when open.
		Assert.Contains("StatusWindow active at (-900.0, 0.0, 0.0)", output);
	}

	#endregion

	#region camera

	// a pinch out from two fingers 100 pixels apart to 350: +5 of zoom
	private const string PINCH = "touch 500 320\ntouch 600 320\nmove 650 320\nmove 700 320\nmove 750 320\nmove 800 320\nmove 850 320\nrelease\nwait 0.5\n";

	[Fact]
	public void APinchZoomsADragMovesTheZoomedCameraAndADoubleTapReturnsIt()
	{
		// Drags of (-100, -50) between shots: the unzoomed camera stays put, while the zoomed one
		// moves (+1.0, +0.5), one unit per 100 pixels against the drag.
		string output = Play(SEEN, START + Drag(568f, 320f, -100f, -50f, 10) + "show MainCamera\n" + PINCH + "show MainCamera\n"
			+ Drag(568f, 320f, -100f, -50f, 10) + "wait 1\nshow MainCamera\ntap 568 320\nwait 0.1\ntap 568 320\nwait 0.5\nshow MainCamera\n");
		string[] shown = output.Split("MainCamera active at ");
		Assert.StartsWith("(0.0, 10.0, -15.0)", shown[1]);    // not zoomed, the camera does not move
		// z goes from -15 to -10, the +5 of the pinch.
		Assert.StartsWith("(0.0, 10.0, -10.0)", shown[2]);    // zoomed in
		Assert.StartsWith("(1.0, 10.5, -10.0)", shown[3]);    // moved against the drag
		Assert.StartsWith("(0.0, 10.0, -15.0)", shown[4]);    // back
	}

	[Fact]
	public void TheCameraIsSavedWhenTheMenuIsLeftAndLoadedAtTheNextStart()
	{
		// Uses the same pinch and drag as the test above, so the saved CameraDist 5, CameraX 100
		// and CameraY 50 should bring back (1.0, 10.5, -10.0).
		string output = Play("", "wait 6\ntap 568 320\nwait 3\nclick HelpCloseButton\nwait 2\n" + PINCH + Drag(568f, 320f, -100f, -50f, 10)
			+ "wait 1\nclick BackButton\nwait 2\nsave\n", "TitleScene");
		Assert.Contains("CameraDist = 5", output);
		Assert.Contains("CameraX = 100", output);
		Assert.Contains("CameraY = 50", output);
		string next = PlayerRun.Play("wait 1\nshow MainCamera\nquit\n", "--save", m_save, "MenuScene");
		Assert.Contains("MainCamera active at (1.0, 10.5, -10.0)", next);
	}

	#endregion

	#region view, gaze, option, help

	[Fact]
	public void TheViewButtonHidesThePanelsAndTheGazeMakesHerLookAtTheCamera()
	{
		string output = Play(SEEN, START + "click ViewButton\nwait 0.2\nshow MenuPanel\nshow CustomSliderPanel\nshow TrainingScrollPanel\nshow CaptureButton\nshow GazeButton\n"
			+ "click GazeButton\nwait 0.2\n");
		Assert.Contains("MenuPanel inactive", output);
		Assert.Contains("CustomSliderPanel inactive", output);
		Assert.Contains("TrainingScrollPanel inactive", output);
		Assert.Contains("CaptureButton active", output);
		Assert.Contains("GazeButton active", output);
		GazeSlider gaze = GameObject.FindGameObjectWithTag("Girl_M").GetComponent<GazeSlider>();
		Assert.True(gaze.GazeFlg);
		// the camera is above her: her eyes go up to it
		Assert.True(Find("Eye_L").transform.localPosition.y > 0.001f);
		// the highlights go up with the eyes, 40 to their 50, frame after frame
		Assert.Equal(Find("Eye_L").transform.localPosition.y * 0.8f, Find("Eye_Highlight_L1").transform.localPosition.y, 5);
		Assert.Equal(0.5f, Find("GazeCover").GetComponent<UISprite>().alpha);

		string back = PlayerRun.Play(START + "click ViewButton\nwait 0.2\nclick GazeButton\nwait 0.2\nclick BackButton\nwait 0.2\nshow MenuPanel\nshow GazeButton\nshow CaptureButton\nclick TrainingButton\n",
			"--save", m_save, "MenuScene");
		Assert.Contains("MenuPanel active", back);
		Assert.Contains("GazeButton inactive", back);
		Assert.Contains("CaptureButton inactive", back);
		Assert.False(GameObject.FindGameObjectWithTag("Girl_M").GetComponent<GazeSlider>().GazeFlg);
		Assert.DoesNotContain("error", back);
	}

	[Fact]
	public void TheOptionWindowOpensAndClosesWithTheOptionOrBackButton()
	{
		string output = Play(SEEN, START + "click OptionButton\nwait 1\nshow OptionWindow\nshow OptionCover\nclick OptionButton\nwait 1\nshow OptionWindow\n"
			+ "click OptionButton\nwait 1\nclick BackButton\nwait 1\nshow OptionWindow\nshow OptionCover\nclick TrainingButton\n");
		Assert.Contains("OptionWindow active at (0.0, 0.0, 0.0)", output);
		Assert.Contains("OptionCover active", output);
		// Two closings, one by OptionButton and one by BackButton, each leave the window at y
		// -800.
		Assert.Equal(2, output.Split("OptionWindow inactive at (0.0, -800.0, 0.0)").Length - 1);
		Assert.Contains("OptionCover inactive", output);
		Assert.DoesNotContain("error", output);
	}

	[Fact]
	public void EachModesHelpOpensItsDescriptionAndCloses()
	{
		string output = Play(SEEN, START + "click HelpButton\nwait 1\nshow HelpWindow\nshow HelpTitle\nclick HelpCloseButton\nwait 1\nshow HelpWindow\n"
			+ "click DressButton\nwait 1\nclick HelpButton\nwait 1\nshow HelpTitle\nshow Cover\nclick HelpCloseButton\nwait 1\nshow Cover\n");
		Assert.Contains("HelpWindow active at (0.0, 0.0, 0.0)", output);
		Assert.Contains("HelpTitle active at (0.0, 0.0, 0.0) [Transform, UILabel, UILocalize] text 'メニュー'", output);
		Assert.Contains("HelpWindow inactive", output);
		Assert.Contains("text '着せ替え'", output);
		Assert.Contains("Cover active", output);
		Assert.Contains("Cover inactive", output);
		Assert.Equal(1f, Time.timeScale);
		Assert.DoesNotContain("error", output);
	}

	#endregion

	#region capture and share

	[Fact]
	public void TheCaptureWritesItsImageInACleanFolderAndSharesItWithTheLevel()
	{
		string folder = Path.Combine(Application.persistentDataPath, "screenshot");
		// An earlier file is put in the folder first, so the test sees the capture remove it and
		// leave a single image.
		Directory.CreateDirectory(folder);
		string old = Path.Combine(folder, "old.png");
		File.WriteAllText(old, "an earlier shot");
		string output = Play(SEEN + "ClearTraining_0\tint\t3\n", START + "click ViewButton\nwait 0.2\nclick CaptureButton\nwait 1\nshow CommonPanel\nshow CaptureButton\nclick BackButton\n");
		Assert.Contains("sound: se_shutter", output);
		Assert.False(File.Exists(old));
		string[] shots = Directory.GetFiles(folder, "*.png");
		Assert.Single(shots);
		Assert.Contains("share: 無料アプリ:Ninja Chop Z 桜/Lv4 #Ninja_Chop_Z_Sakura http://appstore.com/ninja-chop-z-sakura " + shots[0] + "\n", output);
		byte[] png = File.ReadAllBytes(shots[0]);
		Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png[..8]);
		Assert.Contains("CommonPanel active", output);
		Assert.DoesNotContain("error", output);
	}

	#endregion
}
