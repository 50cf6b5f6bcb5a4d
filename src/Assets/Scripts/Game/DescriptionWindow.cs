/*
 * Runs the help window: it slides in with a position tween, shows a localized title and
 * description chosen by help number, and slides out again. startDescription pauses game time for
 * every help number except 0, turns the object on and plays the tween forward. When the tween
 * ends, windowApperEnded enables the back button. closeDescription plays the tween backward, and
 * that tween's end calls endDescription, which restores time scale and hides the window. On a
 * first boot, Start opens help 0 by itself, and closing it stores the first-boot flag with
 * SaveData.
 */
using UnityEngine;
using System.Collections;

// ヘルプ解説ウィンドウ
public class DescriptionWindow : MonoBehaviour
{
    private const int HELP_MAX = 13;
    private const string HELP_TITLE = "Help_Title";
    private const string HELP_DESC = "Help_Desc";

    [SerializeField]
    private GameObject m_titleObject;
    [SerializeField]
    private GameObject m_descObject;
    [SerializeField]
    private GameObject m_backButton;
    [SerializeField]
    private CommonMenu m_commonMenu;
	private TweenPosition m_twPos;
    private UILocalize m_titleLocalize;
    private UILocalize m_descLocalize;

    // 操作フラグ
    private bool m_descriptionEnable;   // ウィンドウ処理中か
    private bool m_closeFlg;            // ウィンドウ閉じてるか

    private IEnumerator m_screenCoroutine;  // 画面が暗くなる演出の開始
    private bool m_firstFlg = true;

    public bool DescriptionEnable
    {
        get { return m_descriptionEnable; }
    }

    private void Start() {
        // The tween runs for 0.5 s toward local zero. Setting from to the current position means
        // Play(true) moves to the origin and Play(false) moves back here. It stays disabled until
        // one of those Play calls.
        m_twPos = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
        m_twPos.from = gameObject.transform.localPosition;
        m_twPos.enabled = false;
        // The start tangent of 2 gives a fast start and the end tangent of 0 eases into rest.
        m_twPos.animationCurve.MoveKey(0,
            new Keyframe(0.0f, 0.0f, 2.0f, 2.0f));
        m_twPos.animationCurve.MoveKey(1,
            new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
        // This is needed because startDescription can set Time.timeScale to 0; a tween that
        // followed the time scale would then freeze.
        m_twPos.ignoreTimeScale = true;

        // The back button stays off until the opening tween reports that it has finished.
        changeButtonEnable(false);                  // ボタンを押せないようにして
        // m_firstFlg is the negation of the saved value. endDescription writes that value with
        // saveFirstBoot, so it is written only the first time a first-boot window closes.
        m_firstFlg = !SaveData.loadFirstBoot();
        if (m_firstFlg) {
            playSE();
            startDescription(0);
        } else {
            endDescription();
        }
    }

    /// <summary>
    /// A first-boot window closes itself; otherwise CommonMenu handles closing.
    /// </summary>
    private void closeProcess() {
        if (m_firstFlg) {
            closeDescription();
        } else {
            m_commonMenu.closeHelpWindow();
        }
    }
    // 決定音
    private void playSE() {
        Singleton<SoundPlayer>.instance.playSE("Select");
    }

    // 解説開始
    public void startDescription(int no) {
        // Help 0, the number Start opens on first boot, leaves game time running. Every other
        // number freezes it until endDescription.
        if (no != 0) {
            Time.timeScale = 0.0f;
        }
        gameObject.SetActive(true);
        m_descriptionEnable = false;
        // ウィンドウ表示開始
        m_closeFlg = false;
        m_twPos.method = UITweener.Method.BounceIn;
        m_twPos.eventReceiver = gameObject;
        // UITweener calls this method by name on eventReceiver when the tween finishes.
        m_twPos.callWhenFinished = "windowApperEnded";
        m_twPos.Play(true);

        // Numbers 13 and above still open the window but keep the text that was shown last.
        if (HELP_MAX <= no) {
            return;
        }

        // テキストを変更する
        if (m_titleLocalize != null) {
            // The old UILocalize components are destroyed before new ones are added, so each label
            // has only one component setting its text.
            Destroy(m_titleLocalize);
            m_titleLocalize = null;
        }
        if (m_descLocalize != null) {
            Destroy(m_descLocalize);
            m_descLocalize = null;
        }
        m_titleLocalize = m_titleObject.AddComponent<UILocalize>();
        // The key uses the 1-based help number padded to two digits: no 0 gives "Help_Title01" and
        // no 12 gives "Help_Title13".
        m_titleLocalize.key = HELP_TITLE+(no+1).ToString("00");
        m_descLocalize = m_descObject.AddComponent<UILocalize>();
        m_descLocalize.key = HELP_DESC+(no+1).ToString("00");
    }

    // 表示終了
    private void windowApperEnded() {
        changeButtonEnable(true);
    }

    // ボタンを有効化
    private void changeButtonEnable(bool enable) {
        m_backButton.GetComponent<UIButton>().isEnabled = enable;
    }

    // 解説終了
    public void closeDescription() {
        // The callback is switched so that this backward run ends in endDescription instead of
        // windowApperEnded.
        m_twPos.callWhenFinished = "endDescription";
        m_twPos.method = UITweener.Method.Linear;
        m_twPos.Play(false);
        m_closeFlg = true;
        // The button is disabled during the closing tween so that it cannot be pressed again while
        // the window leaves.
        changeButtonEnable(false);
        playSE();
    }

    /// <summary>
    /// This is reached by name from the closing tween, and directly from Start when the window
    /// should not show.
    /// </summary>
    private void endDescription() {
        Time.timeScale = 1.0f;
        gameObject.SetActive(false);
        if (m_firstFlg) {
            SaveData.saveFirstBoot();
            m_firstFlg = false;
        }
    }
}
