/*
 * Drives the action window: slides it in and out with a tween and wires one button to each
 * unlocked action. Each action plays a GirlMotion state and blocks the buttons until the motion
 * returns to Wait. m_isWait guards enableButtons and disableButtons, so startMotion disables
 * before setting it and waitMotion clears it before enabling. When a button is inactive in the
 * hierarchy, a single retry coroutine waits until button 0 is active and then repeats the enable
 * or disable. Update keeps a talk-expression timer that restarts every EMOTION_TIME seconds while
 * the girl is idle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GirlAction : MonoBehaviour
{
	// 文字間隔
	private const float WORD_SPACE = 6.0f;
	// ボタンの座標調整用のオフセット
	private const float ITEM_BUTTON_OFFSET_X = 100;
	// ボタンの座標調整用のオフセット
	private const float ITEM_BUTTON_OFFSET_Y = -85;
	
	// 会話表情を維持する時間
	private const float EMOTION_TIME = 10.0f;
	
	[SerializeField]
	private GameObject m_actionObject;		// アクションウィンドウオブジェクト
	[SerializeField]
	private GameObject[] m_actionButtons;		// アクションボタンオブジェクト
	[SerializeField]
	private GirlMotion m_girlMotion;
	[SerializeField]
	private GirlPat m_girlPat;
	[SerializeField]
	private RankUpDirection m_rankUpDirection;
	
	[SerializeField]
	private Vector3 m_vecTo;		// 移動終了位置
	private TweenPosition m_twPos;		// トゥイーンポジション
	
	private float m_emotionTime;		// 発言時間計測
	
	private List<int> m_actionNoList;	// 行動番号リスト
	
	private bool m_isWait;
	
	private IEnumerator m_waitButtons;	// ボタン有効・無効待ち
	
	private Vector3 ITEM_BUTTON_POS = new Vector3(-100, -100, 0);
	
	public bool IsWait { get { return m_isWait; } }
	
	/***************************
	 * アニメーションの初期設定
	 ***************************/
	void Start()
	{
		// The tween runs 0.5 seconds from the window's current local position to m_vecTo and
		// starts paused; when it finishes it calls movedWindow on this object.
		m_twPos = TweenPosition.Begin(m_actionObject, 0.5f, m_vecTo);
		m_twPos.from = m_actionObject.transform.localPosition;
		m_twPos.enabled = false;
		m_twPos.animationCurve.MoveKey(0, new Keyframe(0, 0, 2, 2));
		m_twPos.animationCurve.MoveKey(1, new Keyframe(1, 1, 0, 0));
		m_twPos.eventReceiver = gameObject;
		m_twPos.callWhenFinished = "movedWindow";
		
		m_actionNoList = new List<int>();
		int nowAction = SaveData.NowAction;
		for (int i = 0; i < SaveData.ActionMax; i++)
		{
			// Actions below SaveData.NowAction are unlocked: for i = 0 the button calls
			// startAction01Animation and shows sprite br_action01.
			if (i < nowAction)
			{
				m_actionNoList.Add(i);
				m_actionButtons[i].GetComponentInChildren<UIButton>().isEnabled = true;
				UIButtonMessage uiButtonMessage = m_actionButtons[i].GetComponentInChildren<UIButtonMessage>();
				string actionNo = (i + 1).ToString().PadLeft(2, '0');
				uiButtonMessage.target = gameObject;
				uiButtonMessage.functionName = "startAction" + actionNo + "Animation";
				m_actionButtons[i].GetComponent<UISprite>().spriteName = "br_action" + actionNo;
			}
			else
			{
				m_actionButtons[i].GetComponent<UISprite>().spriteName = "br_action_secret";
				m_actionButtons[i].GetComponentInChildren<UIButton>().isEnabled = false;
			}
			// Removed from every button, locked or not.
			Destroy(m_actionButtons[i].GetComponentInChildren<UILocalize>());
		}
		
		m_isWait = false;
		m_emotionTime = 0;
	}
	
	void Update()
	{
		// The timer runs only while no action, pat mode, pat motion or rank-up is in progress;
		// otherwise it stays at 0.
		if (!m_isWait && !m_girlPat.IsPatMode && !m_girlPat.IsMotion && m_rankUpDirection.RankStatus == 0)
		{
			if (m_emotionTime == 0)
			{
				m_emotionTime = Time.time;
			}
			// After EMOTION_TIME seconds it drops to 0, and the next idle frame restarts it.
			if (Time.time - m_emotionTime > EMOTION_TIME)
			{
				m_emotionTime = 0;
			}
		}
		else
		{
			m_emotionTime = 0;
		}
	}
	
	/***************************
	 * アニメーション開始
	 ***************************/
	public void startWindowAnimation()
	{
		// Buttons stay disabled during the slide and are enabled by movedWindow when the tween
		// finishes; endWindowAnimation plays it in reverse.
		m_twPos.Play(true);
		disableButtons();
	}
	
	/***************************
	 * アニメーション終了
	 ***************************/
	public void endWindowAnimation()
	{
		m_twPos.Play(false);
		disableButtons();
	}
	
	/***************************
	 * ウィンドウ移動完了
	 ***************************/
	void movedWindow()
	{
		enableButtons();
	}
	
	void startAction01Animation()
	{
		selectSE();
		startMotion(GirlMotion.GirlState.Search02);
	}
	
	void startAction02Animation()
	{
		selectSE();
		// The room-item variant plays only when both the parts flag for this room type's slot 2
		// and room part 2 are set.
		if (SaveData.loadPartsFlg(RoomManager.TypeNo, 2) == 1 && SaveData.loadRoomParts(2) == 1)
		{
			startMotion(GirlMotion.GirlState.Move_Pray);
		}
		else
		{
			startMotion(GirlMotion.GirlState.Pray);
		}
	}
	
	void startAction03Animation()
	{
		selectSE();
		startMotion(GirlMotion.GirlState.Attack);
	}
	
	void startAction04Animation()
	{
		selectSE();
		startMotion(GirlMotion.GirlState.Hore01);
	}
	
	void startAction05Animation()
	{
		selectSE();
		startMotion(GirlMotion.GirlState.Hore02);
	}
	
	void startAction06Animation()
	{
		selectSE();
		startMotion(GirlMotion.GirlState.Lonely);
	}
	
	void startAction07Animation()
	{
		selectSE();
		// Random.Range(0, 3) returns 0, 1 or 2, so Warp_Smoke plays two times in three and
		// Sleep_Smoke one time in three.
		if (Random.Range(0, 3) > 0)
		{
			startMotion(GirlMotion.GirlState.Warp_Smoke);
		}
		else
		{
			startMotion(GirlMotion.GirlState.Sleep_Smoke);
		}
	}
	
	void startAction08Animation()
	{
		selectSE();
		startMotion(GirlMotion.GirlState.Ninpo01);
	}
	
	void startAction09Animation()
	{
		selectSE();
		if (SaveData.loadPartsFlg(RoomManager.TypeNo, 1) == 1 && SaveData.loadRoomParts(1) == 1)
		{
			startMotion(GirlMotion.GirlState.Move_Weapon02);
		}
		else
		{
			startMotion(GirlMotion.GirlState.Shuriken02);
		}
	}
	
	void selectSE()
	{
		Singleton<SoundPlayer>.instance.playSE("Select");
	}
	
	void startMotion(GirlMotion.GirlState gState)
	{
		m_girlMotion.NowGirlState = gState;
		
		// Must run before m_isWait is set, since disableButtons does nothing while waiting.
		disableButtons();
		m_isWait = true;
		StartCoroutine(waitMotion());
	}
	
	void startMotionIdle(GirlMotion.GirlState gState)
	{
		m_girlMotion.NowGirlState = gState;
	}
	
	IEnumerator waitMotion()
	{
		// Polls once per frame until GirlMotion returns to Wait.
		while(m_girlMotion.NowGirlState != GirlMotion.GirlState.Wait)
		{
			yield return null;
		}
		// Cleared first so enableButtons is not blocked by its own guard.
		m_isWait = false;
		enableButtons();
	}
	
	/***************************
	 * ボタンを有効
	 ***************************/
	private void enableButtons()
	{
		if (!m_isWait)
		{
			foreach(int showNo in m_actionNoList)
			{
				if (m_actionButtons[showNo].activeInHierarchy)
				{
					m_actionButtons[showNo].GetComponentInChildren<UIButton>().isEnabled = true;
				}
				else
				{
					// Only one retry coroutine is kept: any pending one is stopped and replaced,
					// so the latest enable or disable request wins.
					if (m_waitButtons != null) StopCoroutine(m_waitButtons);
					m_waitButtons = waitActiveButtons(true);
					StartCoroutine(m_waitButtons);
				}
			}
		}
	}
	
	/***************************
	 * ボタンを無効
	 ***************************/
	private void disableButtons()
	{
		if (!m_isWait)
		{
			foreach(int showNo in m_actionNoList)
			{
				if (m_actionButtons[showNo].activeInHierarchy)
				{
					m_actionButtons[showNo].GetComponentInChildren<UIButton>().isEnabled = false;
				}
				else
				{
					if (m_waitButtons != null) StopCoroutine(m_waitButtons);
					m_waitButtons = waitActiveButtons(false);
					StartCoroutine(m_waitButtons);
				}
			}
		}
	}
	
	IEnumerator waitActiveButtons(bool enable)
	{
		// Only button 0's active state is checked; the retry then rechecks m_isWait through
		// enableButtons or disableButtons.
		while(!m_actionButtons[0].activeInHierarchy)
		{
			yield return null;
		}
		if (enable)
		{
			enableButtons();
		}
		else
		{
			disableButtons();
		}
	}
}
