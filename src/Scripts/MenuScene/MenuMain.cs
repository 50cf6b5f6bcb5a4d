/*
 * Drives the main menu scene by sliding panels in and out with NGUI position tweens and switching
 * what the shared back and help buttons call. It leads from choosing a training through an
 * unrolling scroll to difficulty selection. Each open method hides the menu buttons and registers
 * a matching back method by name, and each back method reverses the tweens and restores
 * backTitleScene. Opening a training runs a chain of finish callbacks: openTrainingMode,
 * startMakimonoAnimation, then startTrainingSelect. Closing runs closeMakimonoAnimation,
 * closeTrainingMode, then resetTrainingMode and banishMakimono. m_trainingNo and m_unlockNo carry
 * the chosen index between these steps.
 */
using UnityEngine;
using System.Collections;

public class MenuMain : MonoBehaviour {
  #region const
  /// <summary>
  /// Index i is training i. The difficulty screen navigates to the name plus "Scene", so index 0
  /// goes to ChopScene.
  /// </summary>
  private static string[] TRAINING_NAME = {
    "Chop", "Taki", "Maki", "Ninja", "Balloon", "Beer", "Run", "Batting", "Egg", "Build", "Zombie", "Oke"
  };

  public static string[] TrainingName {
    get { return TRAINING_NAME; }
  }
  #endregion

  public GameObject[] m_menuButton;
  public GameObject[] m_roomButton;

  public GameObject m_customObject;
  public GameObject m_sliderObject;
  public BoxCollider m_sliderCollider;

  public SliderArrow m_trainingArrow;
  public SliderArrow m_bodyArrow;
  public SliderArrow m_difficultyArrow;
  public CustomArrow m_customArrow;

  public CommonMenu m_commonMenu;

  GameObject m_girlObject;
  GirlAnimator m_girlAnimator;

  int m_trainingNo;
  /// <summary>
  /// Set by unlockTraining and read later by the unlock animation and the point deduction that
  /// follow it.
  /// </summary>
  int m_unlockNo;

  public RankUpDirection m_rankDirect;
  public TrainingRoll m_trRoll;

  public GameObject m_difficultyObject;
  public GameObject m_trainingObject;

  public BoxCollider m_difficultyCollider;
  public BoxCollider m_trainingCollider;

  public GameObject m_milkButton;
  public GirlPat m_girlPat;

  public GameObject m_makimonoObject;
  public GameObject m_roomWindow;

  GameObject m_selectWindow;

  public GirlAction m_girlAction;
  public DescriptionWindow m_descWindow;

  public DemoButton m_demoButton;

	void Start() {
    // Menu buttons start disabled. Update slides them in once the rank-up display reports status
    // 0.
    foreach(GameObject button in m_menuButton) {
      button.GetComponent<UIButton>().isEnabled = false;
    }

    // Back and help targets are given as method names on this object, so renaming a method means
    // updating every string that registers it.
    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");

    m_difficultyObject.SetActive(false);
    // ボタンのタッチ無効
    m_difficultyCollider.enabled = false;
    m_trainingCollider.enabled = false;

    // ナインジャストレーニング
    {
      // TweenPosition.Begin takes the current position as the start and the given one as the end.
      // Disabling it at once keeps it idle until Play(true) slides the panel in or Play(false)
      // slides it back. The keys give a fast start and a soft stop.
      var tween = TweenPosition.Begin(m_trainingObject, 0.5f, Vector3.zero);
      tween.animationCurve.MoveKey(0, new Keyframe(0f, 0f, 2f, 2f));
      tween.animationCurve.MoveKey(1, new Keyframe(1f, 1f, 0f, 0f));
      tween.enabled = false;
    }

    // カスタムドレス
    {
      var tween = TweenPosition.Begin(m_customObject, 0.5f, new Vector3(160f, 0f, 0f));
      tween.animationCurve.MoveKey(0, new Keyframe(0f, 0f, 2f, 2f));
      tween.animationCurve.MoveKey(1, new Keyframe(1f, 1f, 0f, 0f));
      tween.enabled = false;
      m_customObject.GetComponent<BoxCollider2D>().enabled = false;
    }

    // カスタムボディ
    {
      var tween = TweenPosition.Begin(m_sliderObject, 0.5f, new Vector3(0f, -7f, 0f));
      tween.animationCurve.MoveKey(0, new Keyframe(0f, 0f, 2f, 2f));
      tween.animationCurve.MoveKey(1, new Keyframe(1f, 1f, 0f, 0f));
      tween.enabled = false;
      m_sliderCollider.enabled = false;
    }

    m_girlObject = GameObject.FindGameObjectWithTag("Girl_M");
    m_girlAnimator = m_girlObject.GetComponent<GirlAnimator>();
    m_girlAnimator.playBodyAnimation("Idle");
    m_girlAnimator.playHeadAnimation("Idle");
    m_girlAnimator.changeBodyAnimationSpeed(1f);
    m_girlAnimator.changeHandTrailEnable(false);
    EyeSlider eyeSlider = m_girlObject.GetComponent<EyeSlider>();
    eyeSlider.EyeDisable = false;

    Singleton<SoundPlayer>.instance.playBGM("Main_BGM", 0.5f);
	}
  
	void Update() {
    if(m_descWindow.gameObject.activeSelf == false) {
      // Once the component is destroyed, Unity's null check treats it as null, so the menu buttons
      // are brought back only once.
      if(m_rankDirect != null) {
        if (m_rankDirect.RankStatus == 0)
        {
          Destroy(m_rankDirect);
          changeButtonPosition(null, m_menuButton);
        }
      }
    }

    Singleton<SoundPlayer>.instance.updateBGM();
	}

  private void selectSE() {
    Singleton<SoundPlayer>.instance.playSE("Select");
  }

  private void cancelSE() {
    Singleton<SoundPlayer>.instance.playSE("Cancel");
  }

  /// <summary>
  /// The finish callback enableButton lets the training icons be pressed only after the panel has
  /// fully slid in.
  /// </summary>
  private void openTrainingSelect() {
    changeButtonPosition(m_menuButton, null);

    var tween = m_trainingObject.GetComponent<TweenPosition>();
    tween.Play(true);
    tween.eventReceiver = m_trainingObject;
    tween.callWhenFinished = "enableButton";
    m_trainingCollider.enabled = true;
    m_trainingArrow.AllActive = true;
    m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromTraining");
    m_commonMenu.changeHelpFunction("openHelpWindowTraining");
  }

  private void openCustomDress() {
    changeButtonPosition(m_menuButton, null);

    var tween = m_customObject.GetComponent<TweenPosition>();
    tween.Play(true);
    m_customObject.GetComponent<BoxCollider2D>().enabled = true;
    m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromCustomDress");
    m_commonMenu.changeHelpFunction("openHelpWindowDress");
    m_customArrow.AllActive = true;
    // The milk button moves with the dress panel only while it is shown.
    if(m_milkButton.activeSelf) {
      var tween2 = m_milkButton.GetComponent<TweenPosition>();
      tween2.Play(true);
      m_milkButton.GetComponentInChildren<UIButton>().isEnabled = true;
    }
  }

  private void openCustomBody() {
    changeButtonPosition(m_menuButton, null);

    var tween = m_sliderObject.GetComponent<TweenPosition>();
    tween.Play(true);
    tween.eventReceiver = m_sliderObject;
    // Dragging on the slider is enabled only when the slide-in ends. backMenuSelectFromCustomBody
    // disables it at the end of the slide-out.
    tween.callWhenFinished = "dragEnable";
    m_sliderCollider.enabled = true;
    m_bodyArrow.AllActive = true;
    m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromCustomBody");
    m_commonMenu.changeHelpFunction("openHelpWindowCustomBody");
  }

  private void openRoomCustom() {
    changeButtonPosition(m_menuButton, m_roomButton);
    if(m_roomWindow.activeSelf) {
      TweenPosition tween = m_roomWindow.GetComponent<TweenPosition>();
      tween.Play(true);
    }
    m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromRoomCustom");
    m_commonMenu.changeHelpFunction("openHelpWindowRoom");
  }

  private void openPatMode() {
    // Pat mode starts only if the girl is idle. Otherwise GirlPat shows a please-wait reaction and
    // the menu stays as it is.
    if(m_girlAction.IsWait == false &&
       m_girlPat.IsMotion == false) {
      changeButtonPosition(m_menuButton, null);
      m_girlPat.startPatMode();

      m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromPatMode");
      m_commonMenu.changeHelpFunction("openHelpWindowPat");
    } else {
      m_girlPat.startPleaseWait();
    }
  }

  private void openStatus() {
    changeButtonPosition(m_menuButton, null);
    m_girlAction.startWindowAnimation();

    m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromStatusWindow");
    m_commonMenu.changeHelpFunction("openHelpWindowAction");
  }

  private void backMenuSelectFromTraining() {
    cancelSE();

    changeButtonPosition(null, m_menuButton);
    var tween = m_trainingObject.GetComponent<TweenPosition>();
    tween.Play(false);
    // The finish callback is cleared so the reverse slide does not re-enable the training icons.
    tween.callWhenFinished = string.Empty;
    TrainingIcon icon = m_trainingObject.GetComponent<TrainingIcon>();
    icon.disableButton(-1);
    m_trainingCollider.enabled = false;
    m_trainingArrow.AllActive = false;
    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");
    m_commonMenu.changeHelpFunction("openHelpWindowMenu");
  }

  private void backMenuSelectFromCustomDress() {
    cancelSE();

    changeButtonPosition(null, m_menuButton);
    m_customObject.GetComponent<TweenPosition>().Play(false);
    m_customObject.GetComponent<BoxCollider2D>().enabled = false;
    m_customArrow.AllActive = false;
    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");
    m_commonMenu.changeHelpFunction("openHelpWindowMenu");

    if(m_milkButton.activeSelf) {
      var tween = m_milkButton.GetComponent<TweenPosition>();
      tween.Play(false);
      m_milkButton.GetComponentInChildren<UIButton>().isEnabled = false;
    }
  }

  private void backMenuSelectFromCustomBody() {
    cancelSE();

    changeButtonPosition(null, m_menuButton);

    var tween = m_sliderObject.GetComponent<TweenPosition>();
    tween.Play(false);
    tween.eventReceiver = m_sliderObject;
    tween.callWhenFinished = "dragDisable";
    m_sliderCollider.enabled = false;
    m_bodyArrow.AllActive = false;
    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");
    m_commonMenu.changeHelpFunction("openHelpWindowMenu");
  }

  private void backMenuSelectFromRoomCustom() {
    cancelSE();

    // Room buttons slide out and menu buttons slide in. Only room buttons that are shown get
    // disabled.
    changeButtonPosition(m_roomButton, m_menuButton);
    foreach(GameObject room in m_roomButton) {
      if(room.activeSelf) {
        RoomButton scrpt = room.GetComponent<RoomButton>();
        scrpt.disableButton();
      }
    }
    if(m_roomWindow.activeSelf) {
      TweenPosition tween = m_roomWindow.GetComponent<TweenPosition>();
      tween.Play(false);
    }
    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");
    m_commonMenu.changeHelpFunction("openHelpWindowMenu");
  }

  private void backTitleScene() {
    cancelSE();
    // After the scene change starts, the back and menu buttons are disabled so nothing more can be
    // pressed.
    MyNavigater.Instance.BackScene(0);

    m_commonMenu.disableButton();

    foreach(GameObject button in m_menuButton) {
      button.GetComponent<UIButton>().isEnabled = false;
    }
  }

  public void backMenuSelectFromPatMode() {
    cancelSE();

    m_girlPat.endPatMode();

    changeButtonPosition(null, m_menuButton);
    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");
    m_commonMenu.changeHelpFunction("openHelpWindowMenu");
  }

  private void backMenuSelectFromStatusWindow() {
    cancelSE();

    m_girlAction.endWindowAnimation();

    changeButtonPosition(null, m_menuButton);

    m_commonMenu.changeBackFunction(gameObject, "backTitleScene");
    m_commonMenu.changeHelpFunction("openHelpWindowMenu");
  }

  private void openShopScene() {
    MyNavigater.Instance.NextScene("ShopScene");
  }

  #region openTraining
  /// <summary>
  /// Training handlers map 1-based names to 0-based indices, so open01Scene opens index 0.
  /// </summary>
  private void open01Scene() { openTrainingMode(0); }
  private void open02Scene() { openTrainingMode(1); }
  private void open03Scene() { openTrainingMode(2); }
  private void open04Scene() { openTrainingMode(3); }
  private void open05Scene() { openTrainingMode(4); }
  private void open06Scene() { openTrainingMode(5); }
  private void open07Scene() { openTrainingMode(6); }
  private void open08Scene() { openTrainingMode(7); }
  private void open09Scene() { openTrainingMode(8); }
  private void open10Scene() { openTrainingMode(9); }
  private void open11Scene() { openTrainingMode(10); }
  #endregion

  #region unlock
  private void unlock01Scene() { unlockTraining(0); }
  private void unlock02Scene() { unlockTraining(1); }
  private void unlock03Scene() { unlockTraining(2); }
  private void unlock04Scene() { unlockTraining(3); }
  private void unlock05Scene() { unlockTraining(4); }

  /// <summary>
  /// Opens the unlock dialog with this training's cost and blocks the training icons. m_unlockNo
  /// keeps the index for startUnlockAnimation and endUnlockAnimation.
  /// </summary>
  private void unlockTraining(int idx) {
    selectSE();
    int unlockValue = SaveData.getUnlockValue(idx);
    m_commonMenu.openSelectObjectUnlock(unlockValue);
    m_trainingObject.GetComponent<TrainingIcon>().disableButton(-1);
    m_unlockNo = idx;
  }

  public void enableUnlockButton() {
    m_trainingObject.GetComponent<TrainingIcon>().enableButton();
  }

  /// <summary>
  /// Waits for TrainingIcon's unlock animation to finish before closing the unlock dialog.
  /// </summary>
  public IEnumerator startUnlockAnimation() {
    yield return StartCoroutine(
      m_trainingObject.GetComponent<TrainingIcon>().unlockAnimation(m_unlockNo));
    m_commonMenu.endSelectObjectUnlock();
  }

  /// <summary>
  /// Charges the cost as a negative point change and saves the training as unlocked, using the
  /// index unlockTraining stored.
  /// </summary>
  public void endUnlockAnimation() {
    int point = SaveData.getUnlockValue(m_unlockNo);
    NinjaPointManager.Instance.addPoint(-point, false);
    SaveData.saveUnlockTraining(m_unlockNo);
  }
  #endregion
  #region openTrainingMode
  private void openTrainingMode(int modeNo) {
    m_trainingNo = modeNo;
    // Sprite names use 1-based two-digit numbers, so training 0 shows br_training_01.
    string trainingNoStr = (m_trainingNo + 1).ToString().PadLeft(2, '0');

    m_makimonoObject.SetActive(true);
    m_makimonoObject.GetComponent<UISprite>().spriteName = "br_training_" + trainingNoStr;

    // 巻物位置を調整
    float parentPos = m_trainingObject.transform.parent.localPosition.x;
    TrainingIcon icon = m_trainingObject.GetComponent<TrainingIcon>();
    Vector3 pos = icon.ButtonPosition(m_trainingNo);
    m_makimonoObject.transform.localPosition = pos + new Vector3(parentPos, 0f, 0f);

    var position = new Vector3(-360, -80f, 0f);
    TweenPosition rollTween = m_makimonoObject.GetComponent<TweenPosition>();
    // The tween is created on first use. Later calls reuse it and reset its start to the current
    // icon position, keeping the end at (-360, -80).
    if(rollTween == null) {
      rollTween = TweenPosition.Begin(m_makimonoObject, 0.52f, position);
      rollTween.animationCurve.MoveKey(0, new Keyframe(0f, 0f, 2f, 2f));
      rollTween.animationCurve.MoveKey(1, new Keyframe(1f, 1f, 0f, 0f));
    } else {
      rollTween.enabled = true;
      rollTween.from = m_makimonoObject.transform.localPosition;
    }
    // When the scroll arrives, startMakimonoAnimation unrolls it.
    rollTween.eventReceiver = gameObject;
    rollTween.callWhenFinished = "startMakimonoAnimation";
    rollTween.Play(true);

    TweenPosition iconTween = m_trainingObject.GetComponent<TweenPosition>();
    // The training panel slides out with no callback, so its icons stay disabled.
    iconTween.Play(false);
    iconTween.callWhenFinished = string.Empty;

    icon.disableButton(m_trainingNo);
    m_trainingCollider.enabled = false;

    m_trainingArrow.AllActive = false;

    selectSE();

    m_demoButton.startDemoButton(modeNo);

    m_commonMenu.changeBackFunction(gameObject, "closeMakimonoAnimation");
    m_commonMenu.changeHelpFunction("openHelpWindowDifficulty");
  }

  // 撒いている巻物の始まり巻を離す
  private void startMakimonoAnimation() {
    // When the unroll finishes, it calls startTrainingSelect.
    m_trRoll.Duration = 0.5f;
    m_trRoll.setFunction(gameObject, "startTrainingSelect");
    m_trRoll.startRollAnimation(true);
  }

  // 難易度セレクト始め
  private void startTrainingSelect() {
    m_commonMenu.enableButton();
    m_difficultyObject.SetActive(true);
    m_difficultyCollider.enabled = true;
    DifficultyIcon icon = m_difficultyObject.GetComponent<DifficultyIcon>();
    // Dragging is enabled first because DifficultyIcon polls presses only while dragging is on.
    // SceneName is set from the chosen index so a press opens that training's scene.
    icon.dragEnable();
    icon.initButtonEnable(m_trainingNo);
    icon.SceneName = TRAINING_NAME[m_trainingNo] + "Scene";
    m_difficultyArrow.AllActive = true;
  }

  // トレーニング選択に戻ってる時の演出
  private void closeMakimonoAnimation() {
    cancelSE();

    m_trRoll.Duration = 0.5f;
    m_trRoll.setFunction(gameObject, "closeTrainingMode");
    m_trRoll.startRollAnimation(false);

    // The shared buttons stay disabled until resetTrainingMode re-enables them at the end of the
    // closing chain.
    m_commonMenu.disableButton();
    m_difficultyObject.SetActive(false);
    m_difficultyCollider.enabled = false;
    m_difficultyObject.GetComponent<DifficultyIcon>().dragDisable();
    m_difficultyArrow.AllActive = false;
    m_difficultyArrow.ScrollValue = 0f;

    m_demoButton.closeDemoButton();
  }

  // ロールが終わってトレニング番号を戻す
  private void closeTrainingMode() {
    // Runs once the scroll has rolled up. The training panel slides back in and then calls
    // resetTrainingMode, and the scroll returns to its icon and then calls banishMakimono to hide
    // itself.
    m_trRoll.setRollActive(false);

    TweenPosition trTween = m_trainingObject.GetComponent<TweenPosition>();
    trTween.eventReceiver = gameObject;
    trTween.callWhenFinished = "resetTrainingMode";
    trTween.Play(true);

    TweenPosition rollTween = m_makimonoObject.GetComponent<TweenPosition>();
    rollTween.eventReceiver = gameObject;
    rollTween.callWhenFinished = "banishMakimono";
    rollTween.Play(false);

    m_commonMenu.changeBackFunction(gameObject, "backMenuSelectFromTraining");
    m_commonMenu.changeHelpFunction("openHelpWindowTraining");
  }

  private void banishMakimono() {
    m_makimonoObject.SetActive(false);
  }

  private void resetTrainingMode() {
    m_trainingCollider.enabled = true;
    m_trainingArrow.AllActive = true;
    m_trainingObject.GetComponent<TrainingIcon>().enableButton();
    m_commonMenu.enableButton();
  }
  #endregion

  #region changeButton
  /// <summary>
  /// Either array may be null, and buttons that are not shown are skipped. Outgoing buttons are
  /// disabled as they slide out, while incoming buttons only slide in and are not enabled here.
  /// </summary>
  private void changeButtonPosition(GameObject[] oldButton, GameObject[] nextButton) {
    // 現在見えているボタンを収納
    if(oldButton != null) {
      foreach(GameObject button in oldButton) {
        if(button.activeSelf) {
          button.GetComponent<TweenPosition>().Play(false);
          button.GetComponentInChildren<UIButton>().isEnabled = false;
        }
      }
    }

    // すぐに表示したいボタン
    if(nextButton != null) {
      foreach(GameObject button in nextButton) {
        if(button.activeSelf) {
          button.GetComponent<TweenPosition>().Play(true);
        }
      }
    }
  }
  #endregion
}
