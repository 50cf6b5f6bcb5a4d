/*
 * Runs the shared header buttons (back, option, help, view) of a menu screen by rewriting the
 * target and function name in each button's UIButtonMessage, so one button calls different
 * handlers depending on what is open. Overlays such as the option window and view mode save the
 * back and help bindings in backObject, m_backStr and m_helpStr, and restore them on close. A
 * single confirmation panel (selectObject) is reused for demo, retry, unlock and point-shop
 * prompts: each opener rewrites its Yes/No handlers, and each closer picks a TweenScale finish
 * callback that restores time and buttons. Scene changes go through MyNavigater.
 */
using UnityEngine;

public class CommonMenu : MonoBehaviour {

	public GameObject backButton;
	public GameObject optionButton;
	public GameObject optionWindow;
	public GameObject helpButton;
	public GameObject helpWindow;
	public GameObject mainObject;
	public GameObject selectObject;
	public GameObject coverObject;
	public GameObject optionCover;
	public GameObject viewButton;
	public GameObject viewCover;
	public GameObject captureButton;
	public GameObject gazeButton;
	public GameObject gazeCover;

	/// <summary>
	/// Saved back-button function name, with backObject holding its target; m_helpStr does the same
	/// for the help button. There is one slot each, so an overlay's open must be matched by its
	/// close before another overlay saves over it.
	/// </summary>
	private string m_backStr;
	private string m_sceneStr;
	private string m_helpStr;
	private bool m_coverFlg;
	/// <summary>
	/// When true, Start binds the back button to the confirmation prompt instead of leaving
	/// directly, and scene-changing methods also disable the prompt's own buttons.
	/// </summary>
	public bool selectFlg = false;
	
	/// <summary>
	/// Passed to MyNavigater.BackScene by backScene; written only through the BackNum setter.
	/// </summary>
	private int m_backNum = 0;
	
	private GameObject backObject;
	private GameObject mainPanel;
	private GameObject customPanel;
	private GameObject customScrollPanel;
	private GameObject trainingScrollPanel;
	private GameObject customScrollCollider;
	private GameObject trainingScrollCollider;
	private GameObject difficultyScrollPanel;
	private GameObject difficultyScrollCollider;
	/// <summary>
	/// Lets an opener skip the Select sound for one openSelectObject call; openSelectObject sets it
	/// back to true afterwards.
	/// </summary>
	private bool m_selectSE = true;

	private const float TIMER_MAX = 10.0f;
	/// <summary>
	/// Static and read once in Start: 1 hides the RankUpDirection and PointLabel children, 2 also
	/// hides the back, option, view and help buttons, and any other value hides nothing.
	/// </summary>
	public static int CommonHide = 0;

	/// <summary>
	/// Looks up a LocalizeObject by name and creates one from Resources only if none is found. The
	/// new object gets Japanese when the system language is Japanese, and English otherwise. It is
	/// kept across scene loads, so later scenes find and reuse it.
	/// </summary>
	private void Awake(){
		GameObject obj = GameObject.Find("LocalizeObject");
		if(obj == null){
			obj = Instantiate(Resources.Load("LocalizeObject")) as GameObject;
			Localization loc = obj.GetComponent<Localization>();
			loc.currentLanguage = (Application.systemLanguage == SystemLanguage.Japanese ? SystemLanguage.Japanese: SystemLanguage.English).ToString();
			DontDestroyOnLoad(obj);
		}
	}
	
	/// <summary>
	/// Binds the default handlers. changeBackFunction also disables every header button, so they
	/// stay disabled until enableButton or a per-button enable is called.
	/// </summary>
	private void Start() {
		if(backButton != null) {
			if(!selectFlg) {
				changeBackFunction(this.gameObject, "backScene");
			} else {
				changeBackFunction(this.gameObject,"openSelectObject");
			}
		}
		
		if(optionButton != null) {
			changeOptionFunction("openOptionWindow");
			// optionWindow must be assigned whenever optionButton is, or this line fails.
			optionWindow.SetActive(false);
		}
	
		if(helpButton != null) {
			// A ViewCnt of 2 binds help page 3; any other value binds page 1.
			if(MyNavigater.Instance.ViewCnt != 2){
				changeHelpFunction("openHelpWindowMenu");
			} else {
				changeHelpFunction("openHelpWindowShop");
			}
		}

		if(viewButton != null) {
			changeViewFunction("changeActiveMain");
			// These tagged objects are looked up only here, and changeActiveMain uses all of them,
			// so each tag must exist when a view button is present.
			mainPanel = GameObject.FindGameObjectWithTag("Menu_Panel");
			customPanel = GameObject.FindGameObjectWithTag("Custom_Panel");
			customScrollPanel = GameObject.FindGameObjectWithTag("Custom_Slider_Panel");
			trainingScrollPanel = GameObject.FindGameObjectWithTag("Training_Scroll_Panel");
			difficultyScrollPanel = GameObject.FindGameObjectWithTag("Difficulty_Scroll_Panel");
			customScrollCollider = GameObject.FindGameObjectWithTag("Custom_Slider_Collider");
			trainingScrollCollider = GameObject.FindGameObjectWithTag("Training_Scroll_Collider");
			difficultyScrollCollider = GameObject.FindGameObjectWithTag("Difficulty_Scroll_Collider");
		}

		if(selectObject != null) {
			// Prompt buttons start disabled; enableSelectObject turns them on after the opening
			// tween ends.
			disableSelectObject();
		}

		switch(CommonHide){

		case 1:
			RankUpDirection rDirection = gameObject.GetComponentInChildren<RankUpDirection>();
			PointLabel pLabel = gameObject.GetComponentInChildren<PointLabel>();
			if(rDirection != null){
				rDirection.gameObject.SetActive(false);
			}
			if(pLabel != null){
				pLabel.gameObject.SetActive(false);
			}
			break;

		case 2:
			RankUpDirection rDirec = gameObject.GetComponentInChildren<RankUpDirection>();
			PointLabel pLab = gameObject.GetComponentInChildren<PointLabel>();
			if(rDirec != null){
				rDirec.gameObject.SetActive(false);
			}
			if(pLab != null){
				pLab.gameObject.SetActive(false);
			}
			if(backButton != null){
				backButton.SetActive(false);
			}
			if(optionButton != null){
				optionButton.SetActive(false);
			}
			if(viewButton != null){
				viewButton.SetActive(false);
			}
			if(helpButton != null){
				helpButton.SetActive(false);
			}
			break;
		}

	}

	/// <summary>
	/// On Android the hardware back key quits at ViewCnt 0. Otherwise it replays the back button's
	/// current UIButtonMessage, so it follows whatever handler is bound, but only while that button
	/// is enabled.
	/// </summary>
	private void Update(){
		if(Application.platform == RuntimePlatform.Android){
			if(Input.GetKeyDown(KeyCode.Escape)){
				if(MyNavigater.Instance.ViewCnt == 0){
					Application.Quit();
				} else {
					if(backButton.GetComponent<UIButton>().isEnabled){
						UIButtonMessage btnMessage = backButton.GetComponent<UIButtonMessage>();
						btnMessage.target.SendMessage(btnMessage.functionName);
					}
				}
			}
		}
	}
	
	private void openOptionWindow(){
		optionWindow.SetActive(true);
		selectSE();
		optionWindow.GetComponent<OptionWindow>().openWindow();

		// The current back binding must be saved before changeBackFunction overwrites it, because
		// closeOptionWindow restores from these fields.
		m_backStr = backButton.GetComponent<UIButtonMessage>().functionName;
		backObject = backButton.GetComponent<UIButtonMessage>().target;
		changeBackFunction(this.gameObject, "closeOptionWindow");
		// changeBackFunction just disabled all header buttons, so back, option and help are
		// re-enabled explicitly to stay usable inside the window.
		backButton.GetComponent<UIButton>().isEnabled = true;
		backButton.GetComponent<UIButtonMessage>().enabled = true;

		// The option button now toggles the window closed.
		changeOptionFunction("closeOptionWindow");
		optionButton.GetComponent<UIButton>().isEnabled = true;
		optionButton.GetComponent<UIButtonMessage>().enabled = true;

		if(helpButton != null) {
			m_helpStr = helpButton.GetComponent<UIButtonMessage>().functionName;
			changeHelpFunction("openHelpWindowOption");
			helpButton.GetComponent<UIButton>().isEnabled = true;
			helpButton.GetComponent<UIButtonMessage>().enabled = true;
		}

		if(optionCover != null) {
			optionCover.SetActive(true);
		}
	}
	
	private void closeOptionWindow() {
		cancelSE();
		optionWindow.GetComponent<OptionWindow>().closeWindow();

		// Restores the bindings saved by openOptionWindow, then re-enables the header.
		changeBackFunction(backObject, m_backStr);
		changeOptionFunction("openOptionWindow");

		if(helpButton != null) {
			changeHelpFunction(m_helpStr);
		}

		enableButton();

		if(optionCover != null) {
			optionCover.SetActive(false);
		}
	}
	
	/// <summary>
	/// Shows the cover and passes the page number to DescriptionWindow. Buttons are bound by
	/// function name only, so each wrapper below fixes one page, 1 to 11.
	/// </summary>
	private void openHelpWindow(int no){
		selectSE();
		coverObject.SetActive(true);
		helpWindow.GetComponent<DescriptionWindow>().startDescription(no);
	}

	public void closeHelpWindow(){
		cancelSE();
		coverObject.SetActive(false);
		helpWindow.GetComponent<DescriptionWindow>().closeDescription();
	}

	private void openHelpWindowMenu() {
		openHelpWindow(1);
	}
	
	private void openHelpWindowTraining() {
		openHelpWindow(2);
	}

	private void openHelpWindowShop() {
		openHelpWindow(3);
	}

	private void openHelpWindowRoom() {
		openHelpWindow(4);
	}

	private void openHelpWindowDress() {
		openHelpWindow(5);
	}

	private void openHelpWindowCustomBody() {
		openHelpWindow(6);
	}

	private void openHelpWindowAction() {
		openHelpWindow(7);
	}

	private void openHelpWindowPat() {
		openHelpWindow(8);
	}

	private void openHelpWindowView() {
		openHelpWindow(9);
	}
	
	private void openHelpWindowOption() {
		openHelpWindow(10);
	}

	private void openHelpWindowDifficulty() {
		openHelpWindow(11);
	}

	/// <summary>
	/// True from openSelectObject until endSelectObject, while the confirmation prompt is up.
	/// </summary>
	public bool CoverFlg {
		get { return m_coverFlg; }
	}

	public int BackNum {
		set { m_backNum = value; }
	}

	/// <summary>
	/// Tweens the prompt in; when it finishes, enableSelectObject enables the prompt buttons.
	/// Meanwhile the cover shows, header buttons are disabled and timeScale 0 pauses time-driven
	/// gameplay until endSelectObject sets it back to 1.
	/// </summary>
	private void openSelectObject() {
		if(m_selectSE){
			selectSE();
		}
		selectObject.SetActive(true);

		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.Play(true);
		ts.eventReceiver = this.gameObject;
		ts.callWhenFinished = "enableSelectObject";

		coverObject.SetActive(true);
		m_coverFlg = true;
		disableButton();
		Time.timeScale = 0.0f;

		m_selectSE = true;
	}

	/// <summary>
	/// Yes loads m_sceneStr through openNextScene. For example, sceneStr "Stage" gives "StageDemo".
	/// No closes, and endSelectObjectReset then rebinds the prompt to its default back/cancel pair.
	/// </summary>
	public void openSelectObjectDemo(string sceneStr){
		GameObject yesObj = selectObject.transform.FindChild("YesButton").gameObject;
		GameObject noObj = selectObject.transform.FindChild("NoButton").gameObject;
		
		yesObj.GetComponent<UIButtonMessage>().functionName = "openNextScene";
		noObj.GetComponent<UIButtonMessage>().functionName = "closeSelectObjectReset";
		yesObj.GetComponent<UISprite>().spriteName = "br_tutorial";
		m_sceneStr = sceneStr + "Demo";
		openSelectObject();
	}

	/// <summary>
	/// Yes calls reloadScene. No closes through closeSelectObjectDisable, so the header buttons
	/// stay disabled after the prompt goes away.
	/// </summary>
	public void openSelectObjectRetry(string sceneStr){
		GameObject yesObj = selectObject.transform.FindChild("YesButton").gameObject;
		GameObject noObj = selectObject.transform.FindChild("NoButton").gameObject;
		
		yesObj.GetComponent<UIButtonMessage>().functionName = "reloadScene";
		noObj.GetComponent<UIButtonMessage>().functionName = "closeSelectObjectDisable";
		yesObj.GetComponent<UISprite>().spriteName = "br_retry";
		m_sceneStr = sceneStr + "Scene";
		openSelectObject();
	}

	public void openSelectObjectUnlock(int price){
		// With 500 points and a price of 300, Yes unlocks. With 200 points, Yes goes to the
		// lock-failed path, which then opens the point-shop prompt.
		bool lockSucceeded = (NinjaPointManager.Instance.NowPoint >= price) ? true : false;
		GameObject yesObj = selectObject.transform.FindChild("YesButton").gameObject;
		GameObject noObj = selectObject.transform.FindChild("NoButton").gameObject;
		GameObject lockNotice = selectObject.transform.FindChild("LockNotice").gameObject;
		GameObject pointNotice = selectObject.transform.FindChild("PointNotice").gameObject;
		if(lockNotice != null){
			lockNotice.SetActive(true);
		}
		if(pointNotice != null){
			pointNotice.SetActive(false);
		}
		yesObj.GetComponent<UIButtonMessage>().functionName = lockSucceeded ? "closeSelectObjectUnlock" : "closeSelectObjectLockFailed";
		noObj.GetComponent<UIButtonMessage>().functionName = "closeSelectObjectLock";
		yesObj.GetComponent<UISprite>().spriteName = "sh_buy";
		noObj.GetComponent<UISprite>().spriteName = "sh_cancel";
		
		PointSprite ps = selectObject.GetComponentInChildren<PointSprite>();
		// On first use, m_pointNum is 0, so the sprites are built with a negative price and as
		// many places as the price has digits (300 gives 3). Later uses only change the value.
		if(ps.m_pointNum == 0){
			ps.m_pointNum = -price;
			ps.m_placeNum = price.ToString().Length;
			ps.m_startDepth = 210;
			ps.m_markFlg = true;
			ps.appSpritePoint();
		} else {
			ps.changePointSprite(-price);
		}
		m_selectSE = false;
		openSelectObject();
	}

	/// <summary>
	/// Unlike the other openers, this one also resets both button targets to this object, and shows
	/// PointNotice instead of LockNotice.
	/// </summary>
	public void openSelectObjectPoint(){
		GameObject yesObj = selectObject.transform.FindChild("YesButton").gameObject;
		GameObject noObj = selectObject.transform.FindChild("NoButton").gameObject;
		Transform lockNotice = selectObject.transform.FindChild("LockNotice");
		Transform pointNotice = selectObject.transform.FindChild("PointNotice");

		if(lockNotice != null){
			lockNotice.gameObject.SetActive(false);
		}
		if(pointNotice != null){
			pointNotice.gameObject.SetActive(true);
		}

		UIButtonMessage yesMessage = yesObj.GetComponent<UIButtonMessage>();
		yesMessage.target = this.gameObject;
		yesMessage.functionName = "openPointShopScene";

		UIButtonMessage noMessage = noObj.GetComponent<UIButtonMessage>();
		noMessage.target = this.gameObject;
		noMessage.functionName = "closeSelectObjectPoint";

		yesObj.GetComponent<UISprite>().spriteName = "br_go";
		noObj.GetComponent<UISprite>().spriteName = "br_cancel";
		m_selectSE = false;
		openSelectObject();
	}

	private void openPointShopScene(){
		m_sceneStr = "PointShopScene";
		openNextScene();
		disableSelectObject();
	}

	/// <summary>
	/// Plays the tween backwards with endSelectObject as the default finish callback and disables
	/// the prompt buttons at once. The callers below call this first and then overwrite
	/// callWhenFinished, so that order must be kept.
	/// </summary>
	public void closeSelectObject() {
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.Play(false);
		ts.eventReceiver = this.gameObject;
		ts.callWhenFinished = "endSelectObject";
		disableSelectObject();
	}

	public void closeSelectObjectButton() {
		closeSelectObject();
		cancelSE();
	}

	private void closeSelectObjectReset() {
		closeSelectObject();
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.callWhenFinished = "endSelectObjectReset";
	}

	private void closeSelectObjectDisable(){
		closeSelectObject();
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.callWhenFinished = "endSelectObjectDisable";
	}

	/// <summary>
	/// After the tween, startUnlockAnimation runs MenuMain's unlock coroutine.
	/// </summary>
	private void closeSelectObjectUnlock() {
		closeSelectObject();

		selectSE();
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.callWhenFinished = "startUnlockAnimation";
	}

	private void closeSelectObjectLock(){
		closeSelectObjectButton();
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.callWhenFinished = "endSelectObjectLock";
	}

	private void closeSelectObjectLockFailed(){
		closeSelectObjectButton();
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.callWhenFinished = "endSelectObjectLockFailed";
	}

	private void closeSelectObjectPoint(){
		closeSelectObjectButton();
		TweenScale ts = selectObject.GetComponent<TweenScale>();
		ts.callWhenFinished = "endSelectObjectPoint";
	}

	/// <summary>
	/// Undoes openSelectObject: hides the cover, clears CoverFlg, re-enables the header and
	/// restores normal time.
	/// </summary>
	private void endSelectObject() {
		coverObject.SetActive(false);
		m_coverFlg = false;
		enableButton();
		Time.timeScale = 1.0f;
	}

	/// <summary>
	/// Resumes time but leaves the header buttons disabled.
	/// </summary>
	private void endSelectObjectDisable(){
		endSelectObject();
		disableButton();
	}

	/// <summary>
	/// Puts the prompt back to its default binding: Yes backs out, No cancels. The button targets
	/// are left unchanged.
	/// </summary>
	private void endSelectObjectReset() {
		GameObject yesObj = selectObject.transform.FindChild("YesButton").gameObject;
		GameObject noObj = selectObject.transform.FindChild("NoButton").gameObject;
		yesObj.GetComponent<UIButtonMessage>().functionName = "backScene";
		noObj.GetComponent<UIButtonMessage>().functionName = "closeSelectObjectButton";
		yesObj.GetComponent<UISprite>().spriteName = "br_back";
		noObj.GetComponent<UISprite>().spriteName = "br_cancel";
		endSelectObject();
	}

	private void startUnlockAnimation() {
		MenuMain mm = mainObject.GetComponent<MenuMain>();
		StartCoroutine(mm.startUnlockAnimation());
	}

	public void endSelectObjectUnlock() {
		endSelectObject();
		MenuMain mm = mainObject.GetComponent<MenuMain>();
		mm.endUnlockAnimation();
		mm.enableUnlockButton();
	}

	private void endSelectObjectLock(){
		endSelectObject();
		MenuMain mm = mainObject.GetComponent<MenuMain>();
		mm.enableUnlockButton();
	}

	/// <summary>
	/// Chains straight into the point-shop prompt once the unlock prompt has closed.
	/// </summary>
	private void endSelectObjectLockFailed(){
		endSelectObject();
		openSelectObjectPoint();
	}

	private void endSelectObjectPoint(){
		endSelectObject();
		if(mainObject != null){
			mainObject.GetComponent<MenuMain>().enableUnlockButton();
		}
	}

	/// <summary>
	/// Restores timeScale in case a prompt paused it, stops the looping sound and locks the buttons
	/// before navigating back by m_backNum.
	/// </summary>
	private void backScene() {
		selectSE();	
		Time.timeScale = 1.0f;
		Singleton<SoundPlayer>.instance.loopStop();
		disableButton();

		if(selectFlg) {
			UIButton[] uButtons = selectObject.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in uButtons) {
				button.isEnabled = false;
			}
		}

		MyNavigater.Instance.BackScene(m_backNum);
	}

	/// <summary>
	/// Navigates to m_sceneStr. Only back and option are disabled here, not help or view.
	/// </summary>
	private void openNextScene() {
		selectSE();		
		Time.timeScale = 1.0f;
		MyNavigater.Instance.NextScene(m_sceneStr);
		Singleton<SoundPlayer>.instance.loopStop();
		backButton.GetComponent<UIButton>().isEnabled = false;
		optionButton.GetComponent<UIButton>().isEnabled = false;

		if(selectFlg) {
			UIButton[] uButtons = selectObject.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in uButtons) {
				button.isEnabled = false;
			}
		}
	}

	public void reloadScene() {
		selectSE();		
		Time.timeScale = 1.0f;
		MyNavigater.Instance.ReloadScene();
		Singleton<SoundPlayer>.instance.loopStop();
		backButton.GetComponent<UIButton>().isEnabled = false;
		optionButton.GetComponent<UIButton>().isEnabled = false;

		if(selectFlg) {
			UIButton[] uButtons = selectObject.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in uButtons) {
				button.isEnabled = false;
			}
		}
	}

	/// <summary>
	/// Same as reloadScene but without the Select sound or the timeScale reset.
	/// </summary>
	public void reloadeRunScene() {
		MyNavigater.Instance.ReloadScene();
		Singleton<SoundPlayer>.instance.loopStop();
		backButton.GetComponent<UIButton>().isEnabled = false;
		optionButton.GetComponent<UIButton>().isEnabled = false;
		
		if(selectFlg) {
			UIButton[] uButtons = selectObject.GetComponentsInChildren<UIButton>();
			foreach(UIButton button in uButtons) {
				button.isEnabled = false;
			}
		}
	}

	private void openBonusScene() {
		selectSE();
		MyNavigater.Instance.NextScene("BonusScene");
		disableButton();
		coverObject.SetActive(true);
	}

	private void enableSelectObject() {
		UIButton[] uButtons = selectObject.GetComponentsInChildren<UIButton>();
		foreach(UIButton button in uButtons) {
			button.isEnabled = true;
		}
	}

	private void disableSelectObject() {
		UIButton[] uButtons = selectObject.GetComponentsInChildren<UIButton>();
		foreach(UIButton button in uButtons) {
			button.isEnabled = false;
		}
	}

	/// <summary>
	/// Toggles view mode. showMain is the inverse of the main panel's current state, and all eight
	/// tagged objects follow it. Entering view mode saves the back and help bindings, binds back to
	/// this method so back leaves view mode, and re-enables back, view and help; option stays
	/// disabled. Leaving restores the bindings and turns off gaze on the object tagged Girl_M.
	/// helpButton must be assigned here.
	/// </summary>
	private void changeActiveMain() {
		bool showMain = !mainPanel.activeSelf;
		mainPanel.SetActive(showMain);
		customPanel.SetActive(showMain);
		customScrollPanel.SetActive(showMain);
		trainingScrollPanel.SetActive(showMain);
		difficultyScrollPanel.SetActive(showMain);
		customScrollCollider.SetActive(showMain);
		trainingScrollCollider.SetActive(showMain);
		difficultyScrollCollider.SetActive(showMain);
		// The view cover is dimmed to 0.5 alpha while in view mode and is transparent otherwise.
		viewCover.GetComponent<UISprite>().alpha = (showMain) ? 0.0f : 0.5f;
		if(showMain) {
			cancelSE();
		} else {
			selectSE();
		}

		if(!showMain) {
			m_backStr = backButton.GetComponent<UIButtonMessage>().functionName;
			backObject = backButton.GetComponent<UIButtonMessage>().target;
			m_helpStr = helpButton.GetComponent<UIButtonMessage>().functionName;
			changeBackFunction(this.gameObject, "changeActiveMain");
			changeHelpFunction("openHelpWindowView");
			backButton.GetComponent<UIButton>().isEnabled = true;
			backButton.GetComponent<UIButtonMessage>().enabled = true;
			viewButton.GetComponent<UIButton>().isEnabled = true;
			viewButton.GetComponent<UIButtonMessage>().enabled = true;
			helpButton.GetComponent<UIButton>().isEnabled = true;
			helpButton.GetComponent<UIButtonMessage>().enabled = true;
			captureButton.SetActive(true);
			gazeButton.SetActive(true);			
			gazeCover.SetActive(true);
			gazeCover.GetComponent<UISprite>().alpha = 0.0f;
		} else {		
			changeBackFunction(backObject, m_backStr);
			changeHelpFunction(m_helpStr);
			enableButton();
			captureButton.SetActive(false);
			gazeButton.SetActive(false);
			gazeCover.SetActive(false);
			GameObject.FindGameObjectWithTag("Girl_M").GetComponent<GazeSlider>().gazeEnable(false);
		}
	}

	/// <summary>
	/// Toggles gaze on the GazeSlider and mirrors the new state in the cover's alpha and the sound
	/// played.
	/// </summary>
	private void changeGaze() {
		GazeSlider target = GameObject.FindGameObjectWithTag("Girl_M").GetComponent<GazeSlider>();
		target.changeGazeEnable();
		gazeCover.GetComponent<UISprite>().alpha = (target.GazeFlg) ? 0.5f : 0f;
		if(target.GazeFlg) {	
			selectSE();
		} else {
			cancelSE();
		}
	}
	
	private void selectSE() {
		Singleton<SoundPlayer>.instance.playSE("Select");
	}

	private void cancelSE() {
		Singleton<SoundPlayer>.instance.playSE("Cancel");
	}

	/// <summary>
	/// Side effect: every header button is disabled, so callers must re-enable the buttons they
	/// need.
	/// </summary>
	public void changeBackFunction(GameObject targetObj, string funcStr) {
		UIButtonMessage btnMessage = backButton.GetComponent<UIButtonMessage>();
		btnMessage.target = targetObj;
		btnMessage.functionName = funcStr;
		disableButton();
	}

	public void changeOptionFunction(string funcStr) {
		optionButton.GetComponent<UIButtonMessage>().functionName = funcStr;
	}

	public void changeHelpFunction(string funcStr) {
		helpButton.GetComponent<UIButtonMessage>().functionName = funcStr;
	}

	public void changeViewFunction(string funcStr) {
		viewButton.GetComponent<UIButtonMessage>().functionName = funcStr;
	}

	/// <summary>
	/// back and option must be assigned. help and view are optional, and only their UIButton is
	/// toggled, not their UIButtonMessage.
	/// </summary>
	public void enableButton() {
		backButton.GetComponent<UIButton>().isEnabled = true;
		backButton.GetComponent<UIButtonMessage>().enabled = true;
		optionButton.GetComponent<UIButton>().isEnabled = true;
		optionButton.GetComponent<UIButtonMessage>().enabled = true;
		if(helpButton != null) {
			helpButton.GetComponent<UIButton>().isEnabled = true;
		}
		if(viewButton != null) {
			viewButton.GetComponent<UIButton>().isEnabled = true;
		}
	}
	
	public void disableButton() {
		backButton.GetComponent<UIButton>().isEnabled = false;
		backButton.GetComponent<UIButtonMessage>().enabled = false;
		optionButton.GetComponent<UIButton>().isEnabled = false;
		optionButton.GetComponent<UIButtonMessage>().enabled = false;
		if(helpButton != null) {
			helpButton.GetComponent<UIButton>().isEnabled = false;
		}
		if(viewButton != null) {
			viewButton.GetComponent<UIButton>().isEnabled = false;
		}
	}

	public void enableBackButton() {
		backButton.GetComponent<UIButton>().isEnabled = true;
		backButton.GetComponent<UIButtonMessage>().enabled = true;
	}

	public void enableHelpButton(){
		helpButton.GetComponent<UIButton>().isEnabled = true;
		helpButton.GetComponent<UIButtonMessage>().enabled = true;
	}

	public void enableViewButton() {
		if(viewButton != null) {
			viewButton.GetComponent<UIButton>().isEnabled = true;
			viewButton.GetComponent<UIButton>().enabled = true;
		}
	}
}
