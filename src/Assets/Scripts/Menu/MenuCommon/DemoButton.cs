/*
 * Slides in a button that opens a training's demo scene, but only when that training's saved
 * first-play value is non-zero. startDemoButton sets the sprite and points UIButtonMessage at a
 * handler named open01DemoScene…open12DemoScene. Each handler calls openTutorial with its
 * zero-based index. Tween callbacks enable the button after it arrives and deactivate the object
 * after it leaves.
 */
using UnityEngine;

// チュートリアル決定用ボタン
public class DemoButton : MonoBehaviour
{
    [SerializeField]
    private GameObject m_buttonObject;
    [SerializeField]
    private CommonMenu m_commonMenu;

	private TweenPosition m_twPos;
    private bool m_success;

    /// <summary>
    /// This is the tween's target; Start sets from to the placed position, so Play(true) moves here
    /// and Play(false) moves back.
    /// </summary>
    private readonly Vector3 END_POSITION = new Vector3(-494.0f, -80.0f, 0.0f);

    private void Start() {
        m_twPos = TweenPosition.Begin(gameObject, 0.5f, END_POSITION);
        m_twPos.from = gameObject.transform.localPosition;
        m_twPos.enabled = false;
        m_twPos.animationCurve.MoveKey(0,
            new Keyframe(0.0f, 0.0f, 2.0f, 2.0f));
        m_twPos.animationCurve.MoveKey(1,
            new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));

        // The button stays disabled and hidden until startDemoButton shows it.
        changeButtonEnable(false);
        gameObject.SetActive(false);
    }
    public void startDemoButton(int trNo) {
        // まだプレイ出来ていなかったらボタン出てこないように
        m_success = (SaveData.loadTrainingFirst(trNo) != 0);

        if (m_success) {
            gameObject.SetActive(true);
            // ボタン画像の切り替え
            m_buttonObject.GetComponent<UISprite>().spriteName =
                "br_training_" + (trNo+1).ToString("00");
            // 押した時にすること
            UIButtonMessage message = m_buttonObject.GetComponent<UIButtonMessage>();
			message.target = gameObject;
			// trNo 0 gives "open01DemoScene", which calls openTutorial(0). The handlers cover trNo
			// 0–11.
			message.functionName = "open"+(trNo+1).ToString("00")+"DemoScene";
            m_twPos.eventReceiver = gameObject;
			m_twPos.callWhenFinished = "buttonAppearEnded";
			m_twPos.Play(true);
        }
        // プレイしてなかったら表示しない
        else {
            gameObject.SetActive(false);
        }
    }
    public void closeDemoButton() {
        if (m_success) {
            // The reverse tween ends in buttonDisappearEnded, which deactivates the object.
            m_twPos.callWhenFinished = "buttonDisappearEnded";
            m_twPos.Play(false);
            changeButtonEnable(false);
        }
    }

    public void changeButtonEnable(bool enable) {
        m_buttonObject.GetComponent<UIButton>().isEnabled = enable;
    }

    // 表示終了
    private void buttonAppearEnded() {
        changeButtonEnable(true);
    }
    private void buttonDisappearEnded() {
        gameObject.SetActive(false);
    }
    
    // 各デモ画面に移動
    private void openTutorial(int trNo) {
        // ボタンを押せないようにして
        changeButtonEnable(false);
        // 戻るも押させない
        m_commonMenu.disableButton();
        // 移動
        MyNavigater.Instance.NextScene(MenuMain.TrainingName[trNo]+"Demo");
        Singleton<SoundPlayer>.instance.playSE("Select");
    }

	/// <summary>
	/// The message call passes no argument, so each handler supplies its own fixed index.
	/// </summary>
	private void open01DemoScene()
    {
		openTutorial(0);
	}
	private void open02DemoScene()
    {
		openTutorial(1);
	}
	private void open03DemoScene()
    {
		openTutorial(2);
	}
	private void open04DemoScene()
    {
		openTutorial(3);
	}
	private void open05DemoScene()
    {
		openTutorial(4);
	}
	private void open06DemoScene()
    {
		openTutorial(5);
	}
	private void open07DemoScene()
    {
		openTutorial(6);
	}
	private void open08DemoScene()
    {
		openTutorial(7);
	}
	private void open09DemoScene()
    {
		openTutorial(8);
	}
	private void open10DemoScene()
    {
		openTutorial(9);
	}
	private void open11DemoScene()
    {
		openTutorial(10);
	}
	private void open12DemoScene()
    {
		openTutorial(11);
	}
}
