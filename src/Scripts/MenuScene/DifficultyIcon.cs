/*
 * Builds a horizontal strip of 22 difficulty buttons inside an NGUI draggable panel. It shades and
 * stamps them from save data for one training, and starts that training's scene when one is
 * pressed. Start creates the buttons and their child sprites. initButtonEnable is then called for
 * each training to set which buttons can be chosen, and SceneName must be set before a press is
 * handled. Presses are polled in Update only while the parent's drag panel is enabled, which
 * dragEnable and dragDisable switch.
 */
using UnityEngine;
using System.Collections.Generic;

public class DifficultyIcon : SpriteObject {
  private const float ICON_W = 99f;
  private const float ICON_H = 236f;
  private const float NAME_W = 80f;
  private const float NAME_H = 160f;
  private const float ICON_X = -220f;
  private const float ICON_Y = -80f;
  private const float ICON_DIFF = 180f;
  /// <summary>
  /// Number of buttons built: the first maps to difficulty -1 and the rest map to 0 through 20.
  /// </summary>
  private const int DIFF_MAX = 22;
  /// <summary>
  /// Base sprite depth: the background is 20, the difficulty label 21, the clear stamp 22, the
  /// stars 23 and the half-transparent black cover 24, on top.
  /// </summary>
  private const int START_DEPTH = 20;

  /// <summary>
  /// Buttons in creation order. List position k stands for difficulty k - 1 in both Update and
  /// initButtonEnable.
  /// </summary>
  private List<GameObject> m_buttonList;
  private UIDraggablePanel m_dragPanel;
  private UIPanel m_panel;

  private string m_sceneName;

  void Start() {
    m_buttonList = new List<GameObject>();

    for(int i = 0; i < DIFF_MAX; i++) {
      GameObject obj = new GameObject("icon_" + (i + 1).ToString().PadLeft(2, '0'));
      obj.transform.parent = gameObject.transform;
      // Buttons are spaced 180 apart starting at -220, so button 0 sits at -220, button 1 at -40
      // and button 21 at 3560.
      obj.transform.localPosition = new Vector3(ICON_X + i * ICON_DIFF, ICON_Y, 0f);
      obj.transform.localScale = Vector3.one;

      obj.AddComponent<UIDragPanelContents>();
      BoxCollider boxCollider = obj.AddComponent<BoxCollider>();
      boxCollider.size = new Vector3(ICON_W, ICON_H, 1f);
      boxCollider.isTrigger = true;

      UIButtonScale scale = obj.AddComponent<UIButtonScale>();
      scale.hover = Vector3.one;
      scale.pressed = new Vector3(0.8f, 0.8f, 1f);
      scale.duration = 0.1f;

      // A press is sent as the message "onButton" to the button's own object, which also carries
      // the DifficultyButton whose ButtonFlg Update reads.
      UIButtonMessage message = obj.AddComponent<UIButtonMessage>();
      message.target = obj;
      message.functionName = "onButton";

      obj.AddComponent<DifficultyButton>();

      // 背景
      GameObject hudaObj = new GameObject();
      createObjectSprite(hudaObj, "Huda", "br_huda", START_DEPTH);
      hudaObj.transform.parent = obj.transform;
      hudaObj.transform.localPosition = Vector3.zero;
      hudaObj.transform.localScale = new Vector3(ICON_W, ICON_H, 1f);

      // 難易度
      GameObject diffObj = new GameObject();
      // The label sprite name uses the 1-based button number padded to two digits, so button 0
      // uses br_diff_01.
      createObjectSprite(diffObj, "Difficulty", "br_diff_" + (i + 1).ToString().PadLeft(2, '0'), START_DEPTH + 1);
      diffObj.transform.parent = obj.transform;
      diffObj.transform.localPosition = Vector3.zero;
      diffObj.transform.localScale = new Vector3(NAME_W, NAME_H, 0f);

      // ハンコ
      GameObject clearObj = new GameObject();
      createObjectSprite(clearObj, "Clear", "br_clear", START_DEPTH + 2);
      clearObj.transform.parent = obj.transform;
      clearObj.transform.localPosition = Vector3.zero;
      clearObj.transform.localScale = new Vector3(74f, 56f, 1f);

      // 星
      if(i != 0) {
        GameObject startParent = new GameObject("StartParent");
        startParent.transform.parent = obj.transform;
        startParent.transform.localPosition = Vector3.zero;
        startParent.transform.localScale = Vector3.one;
        for(int j = 0; j < 3; j++) {
          GameObject starObj = new GameObject();
          createObjectSprite(starObj, "Star0" + (j + 1), "br_star01_s", START_DEPTH + 3);
          starObj.transform.parent = startParent.transform;
          // Three stars sit at x = -30, 0 and 30 below the card. Their child order under
          // StartParent is the star index that initButtonEnable uses.
          starObj.transform.localPosition = new Vector3(-30 + 30 * j, -90f, 0f);
          starObj.transform.localScale = new Vector3(30f, 28f, 1f);
        }
      }

      // 黒
      GameObject blackObj = new GameObject();
      UISprite blackSprite = createObjectSprite(blackObj, "Black", "black", START_DEPTH + 4);
      blackSprite.alpha = 0.5f;
      blackObj.transform.parent = obj.transform;
      blackObj.transform.localPosition = Vector3.zero;
      blackObj.transform.localScale = new Vector3(ICON_W, ICON_H, 1f);

      m_buttonList.Add(obj);

      // The drag and panel components are read from this object's parent, so the icon must sit
      // directly under an object carrying UIDraggablePanel and UIPanel.
      GameObject panelObj = gameObject.transform.parent.gameObject;
      m_dragPanel = panelObj.GetComponent<UIDraggablePanel>();
      m_panel = panelObj.GetComponent<UIPanel>();
    }
  }
  
  /// <summary>
  /// Polling is skipped during a scene fade or while dragging is off. diff starts at -1 and counts
  /// the buttons before the first pressed one, so pressing button 3 gives difficulty 2 and pressing
  /// button 0 gives -1.
  /// </summary>
  void Update() {
    if((MyNavigater.Instance.FadeFlg == false) &&
       (m_dragPanel.enabled == true)) {
      int diff = -1;
      bool pressFlg = false;
      foreach(GameObject button in m_buttonList) {
        DifficultyButton scrpt = button.GetComponent<DifficultyButton>();
        if(scrpt.ButtonFlg == true) {
          pressFlg = true;
          break;
        }
        diff++;
      }

      if(pressFlg) {
        Singleton<SoundPlayer>.instance.playSE("Select");
        GameDifficulty.NowDifficulty = diff;
        MyNavigater.Instance.NextScene(m_sceneName);
      }
    }
  }

  /// <summary>
  /// The selectable range comes from the highest cleared difficulty saved for training trNo. With
  /// checkDiff = 1: i = -1, 0 and 1 are enabled, and i = 0 gets the clear stamp because 1 &gt;= 1.
  /// i = 1 is enabled but unstamped, and from i = 2 on, buttons are covered in black with their
  /// colliders off. This relies on Start having already filled m_buttonList.
  /// </summary>
  public void initButtonEnable(int trNo) {
    int i = -1;
    int checkDiff = SaveData.loadClearTraining(trNo);

    foreach(GameObject button in m_buttonList) {
      bool onFlg = checkDiff >= i;
      bool clearFlg = ((checkDiff >= (i + 1)) && (i != -1));
      bool offFlg = !onFlg;

      // This finds the button's own collider, so a button switched off here stops receiving
      // presses.
      button.GetComponentInChildren<BoxCollider>().enabled = onFlg;
      button.transform.FindChild("Difficulty").gameObject.SetActive(onFlg);
      button.transform.FindChild("Clear").gameObject.SetActive(clearFlg);
      button.transform.FindChild("Black").gameObject.SetActive(offFlg);

      if(i != -1) {
        // clearNum stars are lit and the rest are reset. clearNum = 2 lights stars 0 and 1 and
        // resets star 2, while clearNum = 0 resets all three. StartParent holds exactly three
        // stars, so clearNum is expected to be between 0 and 3.
        int clearNum = SaveData.loadReviewTraining(trNo, i);
        for(int starNo = 0; starNo < clearNum; starNo++) {
          GameObject starObj = button.transform.FindChild("StartParent").GetChild(starNo).gameObject;
          starObj.GetComponent<UISprite>().spriteName = "br_star02_s";
        }

        // Counting down from 2 resets stars that a call for another training may have lit.
        for(int starNo = 2; starNo >= clearNum; starNo--) {
          GameObject starObj = button.transform.FindChild("StartParent").GetChild(starNo).gameObject;
          starObj.GetComponent<UISprite>().spriteName = "br_star01_s";
        }
      }
      i++;
    }
  }

  public void dragEnable() {
    m_dragPanel.enabled = true;
  }

  public void dragDisable() {
    m_dragPanel.enabled = false;
  }

  #region property
  /// <summary>
  /// Write-only. Update navigates to this name, so it must be set before presses are polled.
  /// </summary>
  public string SceneName {
    set {
      m_sceneName = value;
    }
  }
  #endregion
}
