// The menu scene: MenuMain with its menu buttons, the training and difficulty scrolls, the
// makimono, the demo button, the dress, body, room, pat and status parts, the menu camera, the
// girl, and the common menu with its help, option, view, capture and select windows.
using UnityEngine;

public static partial class Scenes
{
	private static void RegisterMenu()
	{
		EngineHost.Scenes["MenuScene"] = MenuScene;
	}

	#region MenuScene

	// the menu buttons: name, MenuMain method that ButtonEnable calls when the button is chosen
	private static readonly string[,] MENU_BUTTONS = {
		{ "TrainingButton", "openTrainingSelect" },
		{ "DressButton", "openCustomDress" },
		{ "BodyButton", "openCustomBody" },
		{ "RoomButton", "openRoomCustom" },
		{ "PatButton", "openPatMode" },
		{ "StatusButton", "openStatus" },
		{ "ShopButton", "openShopScene" },
	};

	private static void MenuScene()
	{
		// the room, the girl and the 3D camera
		GameObject room = Obj("Room", null);
		GameObject girl = Girl(room);
		GameObject mainCamera = Cam("MainCamera", room, false, true).gameObject;
		mainCamera.transform.localPosition = new Vector3(0f, 10f, -15f);
		GirlEmotion emotion = girl.GetComponentInChildren<GirlEmotion>();

		RoomManager roomManager = Obj("RoomManager", room).AddComponent<RoomManager>();
		roomManager.m_roomItems = new GameObject[RoomManager.TypeMax];
		for (int i = 0; i < roomManager.m_roomItems.Length; i++) {
			roomManager.m_roomItems[i] = Obj("RoomItem_" + (i + 1).ToString("00"), roomManager.gameObject);
		}

		GirlMotion motion = Obj("GirlMotion", room).AddComponent<GirlMotion>();
		Set(motion, "m_girlShadow", Obj("GirlShadow", room));
		Set(motion, "m_sakuraObject", Effect("Sakura", room));
		Set(motion, "m_fireObject", Obj("Fire", room));
		Set(motion, "m_fusumaObject", Obj("Fusuma", room));
		Set(motion, "m_girlEmotion", emotion);

		// NGUI
		GameObject ui = UIRoot("UI Root", Vector3.zero);
		Camera nguiCamera = ui.GetComponent<Camera>();

		// touch areas that the NGUI camera's rays find (in pixels): the girl's head and bust in pat mode, in front of the
		// whole screen that drags the menu camera
		GameObject headCollider = Obj("HeadCollider", ui, typeof(BoxCollider));
		headCollider.transform.localPosition = new Vector3(0f, 150f, 0f);
		headCollider.GetComponent<BoxCollider>().size = new Vector3(300f, 200f, 1f);
		GameObject bustCollider = Obj("BustCollider", ui, typeof(BoxCollider));
		bustCollider.transform.localPosition = new Vector3(0f, -100f, 0f);
		bustCollider.GetComponent<BoxCollider>().size = new Vector3(300f, 200f, 1f);
		GameObject cameraCollider = Obj("CameraCollider", ui, typeof(BoxCollider));
		cameraCollider.transform.localPosition = new Vector3(0f, 0f, 100f);
		cameraCollider.GetComponent<BoxCollider>().size = new Vector3(Screen.width, Screen.height, 1f);
		GameObject mainObject = Obj("MenuMain", ui);

		// common menu (tag Common_Panel, looked up by ButtonEnable)
		GameObject commonPanel = Obj("CommonPanel", ui, typeof(UIPanel));
		commonPanel.tag = "Common_Panel";
		CommonMenu common = commonPanel.AddComponent<CommonMenu>();
		common.backButton = Button("BackButton", commonPanel, mainObject, "backTitleScene");
		common.backButton.transform.localPosition = new Vector3(-500f, 260f, 0f);
		common.optionButton = Button("OptionButton", commonPanel, commonPanel, "openOptionWindow");
		common.optionButton.transform.localPosition = new Vector3(500f, 260f, 0f);
		common.helpButton = Button("HelpButton", commonPanel, commonPanel, "openHelpWindowMenu");
		common.helpButton.transform.localPosition = new Vector3(400f, 260f, 0f);
		common.viewButton = Button("ViewButton", commonPanel, commonPanel, "changeActiveMain");
		common.viewButton.transform.localPosition = new Vector3(300f, 260f, 0f);
		common.viewCover = Sprite("ViewCover", commonPanel);
		common.viewCover.GetComponent<UISprite>().alpha = 0f;
		common.gazeButton = Button("GazeButton", commonPanel, commonPanel, "changeGaze");
		common.gazeButton.SetActive(false);
		common.gazeCover = Sprite("GazeCover", commonPanel, false);
		common.coverObject = Sprite("Cover", commonPanel, false);
		common.coverObject.AddComponent<BoxCollider>().size = new Vector3(1240f, 800f, 0f);
		common.optionCover = Sprite("OptionCover", commonPanel, false);
		common.mainObject = mainObject;
		common.optionWindow = Obj("OptionWindow", commonPanel, typeof(OptionWindow));
		common.optionWindow.transform.localPosition = new Vector3(0f, -800f, 0f);

		// help window (the first boot's description too)
		GameObject helpWindow = Obj("HelpWindow", commonPanel);
		helpWindow.transform.localPosition = new Vector3(0f, 800f, 0f);
		DescriptionWindow description = helpWindow.AddComponent<DescriptionWindow>();
		Set(description, "m_titleObject", Obj("HelpTitle", helpWindow, typeof(UILabel)));
		Set(description, "m_descObject", Obj("HelpDesc", helpWindow, typeof(UILabel)));
		Set(description, "m_backButton", Button("HelpCloseButton", helpWindow, helpWindow, "closeProcess"));
		Set(description, "m_commonMenu", common);
		common.helpWindow = helpWindow;

		// select window: yes / no, the price of an unlock (active, shrunk to nothing while closed)
		GameObject select = Obj("SelectObject", commonPanel, typeof(TweenScale));
		select.transform.localScale = Vector3.zero;
		TweenScale selectScale = select.GetComponent<TweenScale>();
		selectScale.from = Vector3.zero;
		selectScale.to = Vector3.one;
		selectScale.duration = 0.2f;
		selectScale.enabled = false;
		Sprite("SelectWindow", select);
		Button("YesButton", select, commonPanel, "backScene").transform.localPosition = new Vector3(-120f, -80f, 0f);
		Button("NoButton", select, commonPanel, "closeSelectObjectButton").transform.localPosition = new Vector3(120f, -80f, 0f);
		Sprite("LockNotice", select, false);
		Sprite("PointNotice", select, false);
		Obj("PointSprite", select).AddComponent<PointSprite>();
		common.selectObject = select;

		// capture: the button in the common menu; the share, with its black shutter bands, outside it (the
		// common menu is hidden while the screen is captured)
		GameObject shareObject = Obj("CaptureShare", ui);
		GameObject capture = Button("CaptureButton", commonPanel, shareObject, "startShareAnimation");
		CaptureShare share = shareObject.AddComponent<CaptureShare>();
		Set(share, "m_blackObjects", new[] { Sprite("CaptureBlackTop", shareObject, false), Sprite("CaptureBlackBottom", shareObject, false) });
		Set(share, "m_captureButton", capture.GetComponent<UIButton>());
		Set(share, "m_commonMenu", common);
		capture.SetActive(false);
		common.captureButton = capture;

		Obj("PointLabel", commonPanel, typeof(UILabel), typeof(PointLabel));
		RankUpDirection rankUp = Obj("RankUp", commonPanel, typeof(UISprite), typeof(RankUpDirection)).GetComponent<RankUpDirection>();
		FlashObject flash = Obj("Flash", commonPanel).AddComponent<FlashObject>();

		// menu buttons (ButtonEnable brings each in and enables it, and calls MenuMain when chosen)
		GameObject menuPanel = Obj("MenuPanel", ui, typeof(UIPanel));
		menuPanel.tag = "Menu_Panel";
		ButtonUtility buttonUtility = menuPanel.AddComponent<ButtonUtility>();
		int buttonCount = MENU_BUTTONS.GetLength(0);
		GameObject[] menuButtons = new GameObject[buttonCount];
		buttonUtility.m_buttons = new UIButton[buttonCount];
		for (int i = 0; i < buttonCount; i++) {
			GameObject button = Button(MENU_BUTTONS[i, 0], menuPanel, null, "selectedButton");
			button.GetComponent<UIButtonMessage>().target = button;
			button.transform.localPosition = new Vector3(700f, 210f - 70f * i, 0f);
			ButtonEnable enable = button.AddComponent<ButtonEnable>();
			enable.m_buttonUtil = buttonUtility;
			enable.m_eventReceiver = mainObject;
			enable.m_callWhenFinished = MENU_BUTTONS[i, 1];
			enable.m_vecTo = new Vector3(440f, 210f - 70f * i, 0f);
			enable.m_animFlg = true;
			menuButtons[i] = button;
			buttonUtility.m_buttons[i] = button.GetComponent<UIButton>();
		}

		// room buttons: one a room part, shown when it is owned; a click puts the part in the room or takes it away
		GameObject[] roomButtons = new GameObject[RoomManager.TypeMax];
		for (int i = 0; i < roomButtons.Length; i++) {
			GameObject button = Button("RoomItemButton_" + (i + 1).ToString("00"), menuPanel, null, "changeRoomItem");
			button.transform.localPosition = new Vector3(700f, 240f - 60f * i, 0f);
			button.GetComponent<UISprite>().spriteName = RoomManager.FileName + (i + 1).ToString("00");
			ButtonEnable enable = button.AddComponent<ButtonEnable>();
			enable.m_vecTo = new Vector3(440f, 240f - 60f * i, 0f);
			RoomButton roomButton = button.AddComponent<RoomButton>();
			roomButton.m_partsNo = i;
			roomButton.m_roomManager = roomManager;
			button.GetComponent<UIButton>().isEnabled = false;
			roomButtons[i] = button;
		}
		GameObject roomWindow = Obj("RoomWindow", menuPanel, typeof(TweenPosition));
		roomWindow.GetComponent<TweenPosition>().enabled = false;
		roomWindow.SetActive(false);
		GameObject milkButton = Obj("MilkButton", menuPanel, typeof(TweenPosition));
		milkButton.GetComponent<TweenPosition>().enabled = false;
		Button("MilkItemButton", milkButton, null, null);
		milkButton.SetActive(false);

		// training select: the scroll panel, its collider and arrows, the makimono and its roll
		GameObject trainingPanel = Obj("TrainingScrollPanel", ui, typeof(UIPanel), typeof(UIDraggablePanel));
		trainingPanel.tag = "Training_Scroll_Panel";
		GameObject trainingObject = Obj("TrainingIcon", trainingPanel);
		trainingObject.transform.localPosition = new Vector3(1200f, 0f, 0f);
		TrainingIcon trainingIcon = trainingObject.AddComponent<TrainingIcon>();
		Set(trainingIcon, "m_menuObject", mainObject);
		Set(trainingIcon, "m_commonMenu", common);
		Set(trainingIcon, "m_flashObject", flash);
		GameObject trainingCollider = Obj("TrainingScrollCollider", ui, typeof(BoxCollider));
		trainingCollider.tag = "Training_Scroll_Collider";
		SliderArrow trainingArrow = MenuScrollArrow("TrainingScrollBar", ui);

		GameObject makimono = Sprite("Makimono", menuPanel, false);
		TrainingRoll roll = Obj("TrainingRoll", menuPanel).AddComponent<TrainingRoll>();
		roll.m_rollObject = Sprite("Roll", roll.gameObject, false);
		roll.m_pieceObject = Sprite("RollPiece", roll.gameObject, false);

		// demo button of the chosen training
		GameObject demoObject = Obj("DemoButton", menuPanel);
		demoObject.transform.localPosition = new Vector3(-700f, -80f, 0f);
		DemoButton demoButton = demoObject.AddComponent<DemoButton>();
		Set(demoButton, "m_buttonObject", Button("DemoTrainingButton", demoObject, demoObject, null));
		Set(demoButton, "m_commonMenu", common);

		// difficulty select: icons on a draggable panel, its collider and arrows
		GameObject difficultyPanel = Obj("DifficultyScrollPanel", ui, typeof(UIPanel), typeof(UIDraggablePanel));
		difficultyPanel.tag = "Difficulty_Scroll_Panel";
		GameObject difficultyObject = Obj("DifficultyIcon", difficultyPanel, typeof(DifficultyIcon));
		GameObject difficultyCollider = Obj("DifficultyScrollCollider", ui, typeof(BoxCollider));
		difficultyCollider.tag = "Difficulty_Scroll_Collider";
		SliderArrow difficultyArrow = MenuScrollArrow("DifficultyScrollBar", ui);

		// dress: the icon scroll and its arrows
		GameObject customPanel = Obj("CustomPanel", ui, typeof(UIPanel));
		customPanel.tag = "Custom_Panel";
		GameObject customObject = Obj("CustomDress", customPanel, typeof(CustomScroll), typeof(CustomIcon));
		customObject.transform.localPosition = new Vector3(700f, 0f, 0f);
		customObject.GetComponent<CustomScroll>().m_nguiCamera = nguiCamera;
		CustomArrow customArrow = Obj("CustomArrow", customPanel).AddComponent<CustomArrow>();
		customArrow.m_customIcon = customObject.GetComponent<CustomIcon>();
		customArrow.m_arrowArray = new GameObject[4];
		for (int i = 0; i < customArrow.m_arrowArray.Length; i++) {
			customArrow.m_arrowArray[i] = Sprite("CustomArrow_" + (i + 1).ToString("00"), customArrow.gameObject);
		}

		// body: the sliders on a draggable panel, its collider and arrows
		GameObject sliderPanel = Obj("CustomSliderPanel", ui, typeof(UIPanel), typeof(UIDraggablePanel));
		sliderPanel.tag = "Custom_Slider_Panel";
		GameObject sliderObject = Obj("SliderScroll", sliderPanel);
		sliderObject.transform.localPosition = new Vector3(0f, -700f, 0f);
		// a slider a part (height, head, eye, arm, bust, waist, leg), 400 pixels long; letting go saves its value
		string[] sliderSaves = { "saveHeightSlider", "saveHeadSlider", "saveEyeSlider", "saveArmSlider", "saveBustSlider", "saveWaistSlider", "saveLegSlider" };
		for (int i = 0; i < sliderSaves.Length; i++) {
			GameObject slider = Obj("Slider0" + (i + 1), sliderObject, typeof(UISlider), typeof(BoxCollider), typeof(UIButtonMessage));
			slider.transform.localPosition = new Vector3(-300f, 240f - 80f * i, 0f);
			slider.GetComponent<BoxCollider>().size = new Vector3(400f, 40f, 1f);
			UIButtonMessage message = slider.GetComponent<UIButtonMessage>();
			message.trigger = UIButtonMessage.Trigger.OnRelease;
			message.target = sliderObject;
			message.functionName = sliderSaves[i];
		}
		sliderObject.AddComponent<SliderScroll>();
		GameObject sliderCollider = Obj("CustomSliderCollider", ui, typeof(BoxCollider));
		sliderCollider.tag = "Custom_Slider_Collider";
		SliderArrow bodyArrow = MenuScrollArrow("BodyScrollBar", ui);

		// status: the action window and its buttons
		GameObject statusWindow = Obj("StatusWindow", menuPanel);
		statusWindow.transform.localPosition = new Vector3(-900f, 0f, 0f);
		GameObject[] actionButtons = new GameObject[SaveData.ActionMax];
		for (int i = 0; i < actionButtons.Length; i++) {
			actionButtons[i] = Button("ActionButton_" + (i + 1).ToString("00"), statusWindow, null, null);
			Obj("Label", actionButtons[i], typeof(UILabel), typeof(UILocalize));
		}
		GirlAction girlAction = Obj("GirlAction", menuPanel).AddComponent<GirlAction>();
		Set(girlAction, "m_actionObject", statusWindow);
		Set(girlAction, "m_actionButtons", actionButtons);
		Set(girlAction, "m_girlMotion", motion);
		Set(girlAction, "m_rankUpDirection", rankUp);
		Set(girlAction, "m_vecTo", new Vector3(-300f, 0f, 0f));

		// pat mode and camera on the 3D camera
		mainCamera.AddComponent<GyroRotate>();
		MenuCamera menuCamera = mainCamera.AddComponent<MenuCamera>();
		menuCamera.m_nguiCamera = nguiCamera;
		menuCamera.m_cameraCollider = cameraCollider.GetComponent<BoxCollider>();
		GirlPat girlPat = mainCamera.AddComponent<GirlPat>();
		Set(girlPat, "m_nguiCamera", nguiCamera);
		Set(girlPat, "m_headCollider", headCollider.GetComponent<BoxCollider>());
		Set(girlPat, "m_bustCollider", bustCollider.GetComponent<BoxCollider>());
		Set(girlPat, "m_commonMenu", common);
		Set(girlPat, "m_fingerSprite", Sprite("PatFinger", menuPanel, false).GetComponent<UISprite>());
		Set(girlPat, "m_arrowSprite", Sprite("PatArrow", menuPanel, false).GetComponent<UISprite>());
		GameObject waitWindow = Obj("WaitWindow", menuPanel);
		waitWindow.transform.localPosition = new Vector3(0f, 400f, 0f);
		Sprite("window", waitWindow);
		Obj("text", waitWindow, typeof(UILabel));
		Set(girlPat, "m_waitWindow", waitWindow);
		Set(girlPat, "m_girlEmotion", emotion);
		Set(girlAction, "m_girlPat", girlPat);

		// MenuMain last, so that the parts it hides and moves have started first
		MenuMain menu = mainObject.AddComponent<MenuMain>();
		menu.m_menuButton = menuButtons;
		menu.m_roomButton = roomButtons;
		menu.m_customObject = customObject;
		menu.m_sliderObject = sliderObject;
		menu.m_sliderCollider = sliderCollider.GetComponent<BoxCollider>();
		menu.m_trainingArrow = trainingArrow;
		menu.m_bodyArrow = bodyArrow;
		menu.m_difficultyArrow = difficultyArrow;
		menu.m_customArrow = customArrow;
		menu.m_commonMenu = common;
		menu.m_rankDirect = rankUp;
		menu.m_trRoll = roll;
		menu.m_difficultyObject = difficultyObject;
		menu.m_trainingObject = trainingObject;
		menu.m_difficultyCollider = difficultyCollider.GetComponent<BoxCollider>();
		menu.m_trainingCollider = trainingCollider.GetComponent<BoxCollider>();
		menu.m_milkButton = milkButton;
		menu.m_girlPat = girlPat;
		menu.m_makimonoObject = makimono;
		menu.m_roomWindow = roomWindow;
		menu.m_girlAction = girlAction;
		menu.m_descWindow = description;
		menu.m_demoButton = demoButton;
		Set(girlPat, "m_menuMain", menu);
	}

	/// <summary>A scroll bar with its two arrows (SliderArrow, as ShopArrow reads them).</summary>
	private static SliderArrow MenuScrollArrow(string name, GameObject parent)
	{
		GameObject bar = Obj(name, parent, typeof(UIScrollBar));
		SliderArrow arrow = bar.AddComponent<SliderArrow>();
		arrow.m_arrowArray = new[] { Sprite(name + "_ArrowL", bar), Sprite(name + "_ArrowR", bar) };
		return arrow;
	}

	#endregion
}
