/*
 * Builds eleven training buttons in a row at runtime. Each button gets a collider, press scaling
 * and a message to m_menuObject, plus a clear badge once the saved clear level reaches the maximum
 * difficulty. The last five buttons stay locked until SaveData reports them unlocked. A locked
 * button shows lock overlays and a key button that sends an unlock message instead. m_lockList
 * runs parallel to the button list and decides whether enableButton and disableButton toggle a
 * button's own collider or its key. unlockAnimation plays the unlock effect, clears the lock flag
 * and re-enables the buttons. Start must run before any other method.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrainingIcon : SpriteObject {
	//定数
	private const int BUTTON_MAX = 11;
	/// <summary>
	/// Gap between button centres: button i sits at x = -490 + i * 140, so button 0 is at -490 and
	/// button 10 at 910.
	/// </summary>
	private const float BUTTON_SPACE = 140.0f;
	/// <summary>
	/// Number of trailing buttons that can be locked; with eleven buttons these are indices 6 to
	/// 10.
	/// </summary>
	private const int LOCK_MAX = 5;
	/// <summary>
	/// Depth of the main button sprite; the clear, lock, key and white overlays use +1 to +3 so
	/// they draw above it.
	/// </summary>
	private const int START_DEPTH = 80;

	//変数
	private Vector3 BUTTON_SIZE = new Vector3(118.0f, 362.0f, 1.0f);
	private Vector3 BUTTON_POSITION = new Vector3(-490.0f, -80.0f, 0.0f);
	private Vector3 CLEAR_SIZE = new Vector3(74.0f, 56.0f, 0.0f);
	private Vector3 CLEAR_POSITION = new Vector3(0.0f, -104.0f, 0.0f);
	private Vector3 LOCK_BUTTON_SIZE = new Vector3(56.0f, 56.0f, 0.0f);
	private Vector3 LOCK_WHITE_SIZE = new Vector3(140.0f, 301.0f, 0.0f);

	/// <summary>
	/// Filled in Start in creation order, so index i holds Button_(i+1).
	/// </summary>
	private List<GameObject> m_buttonObjectList;
	/// <summary>
	/// True while the button at the same index is locked.
	/// </summary>
	private List<bool> m_lockList;
	[SerializeField]
	private GameObject m_menuObject;
	[SerializeField]
	private CommonMenu m_commonMenu;
	[SerializeField]
	private FlashObject m_flashObject;

	//--------------------------------
	//登録されたボタン座標取得
	//--------------------------------
	//引数	登録No
	public Vector3 ButtonPosition(int no)
	{
		// An index at or above BUTTON_MAX returns Vector3.zero instead of a position.
		if(no >= BUTTON_MAX)
		{
			return Vector3.zero;
		}

		return m_buttonObjectList[no].transform.localPosition;
	}

	private void Start()
	{
		m_buttonObjectList = new List<GameObject>();
		m_lockList = new List<bool>();

		for(int i = 0; i < BUTTON_MAX; i++)
		{
			// Two-digit number used in object, sprite and message names: i = 0 gives "01" and i =
			// 10 gives "11".
			string strNo = (i + 1).ToString().PadLeft(2, '0');

			//ボタンゲームオブジェクト作成
			GameObject objButton = new GameObject("Button_" + strNo);
			objButton.transform.parent = gameObject.transform;
			objButton.transform.localPosition = BUTTON_POSITION + new Vector3(i * BUTTON_SPACE, 0.0f, 0.0f);
			objButton.transform.localScale = Vector3.one;
			objButton.AddComponent<UIDragPanelContents>();

			//ボタンコライダー設定
            BoxCollider buttonCollider = objButton.AddComponent<BoxCollider>();
            buttonCollider.size = BUTTON_SIZE;
            buttonCollider.isTrigger = true;

            //ボタンスケール設定
            UIButtonScale buttonScale = objButton.AddComponent<UIButtonScale>();
            buttonScale.hover = Vector3.one;
            buttonScale.pressed = new Vector3(0.8f, 0.8f, 1.0f);
            buttonScale.duration = 0.1f;

            //ボタン送信設定
            UIButtonMessage buttonMessage = objButton.AddComponent<UIButtonMessage>();
            buttonMessage.target = m_menuObject;
			// Pressing Button_03, for example, calls open03Scene on m_menuObject.
			buttonMessage.functionName = "open" + strNo + "Scene";

			//ボタンスプライト
			GameObject objSprite = new GameObject();
			UISprite spriteButton = createObjectSprite(objSprite, "button", "br_training_" + strNo, START_DEPTH);
			objSprite.transform.parent = objButton.transform;
			objSprite.transform.localPosition = Vector3.zero;
			objSprite.transform.localScale = BUTTON_SIZE;

			//クリアスプライト
			if(SaveData.loadClearTraining(i) >= GameDifficulty.DifficultyMax)
			{
				GameObject objClear = new GameObject();
				UISprite spriteClear = createObjectSprite(objClear, "clear", "br_clear", START_DEPTH + 1);
				objClear.transform.parent = objButton.transform;
				objClear.transform.localPosition = CLEAR_POSITION;
				objClear.transform.localScale = CLEAR_SIZE;
			}

			//ロック判定＆ロックスプライト
			bool lockFlg = false;
			// Maps the last five buttons to unlock slots 0 to 4: i = 6 gives 5 - (11 - 6) = 0 and
			// i = 10 gives 4. Earlier buttons get negative numbers and are never locked.
			int lockNo = LOCK_MAX - (BUTTON_MAX - i);
			if(lockNo >= 0 && !SaveData.getUnlockTraining(lockNo))
			{
				// Unlock messages use the slot number, not the button number, so Button_07 (i = 6)
				// sends unlock01Scene.
				string strNo2 = (lockNo + 1).ToString().PadLeft(2, '0');
				lockFlg = true;

				//ロックスプライト
				GameObject objLock = new GameObject();
				// unlockAnimation and the enable and disable methods look children up by the names
				// "lock", "lock_white" and "lock_button" passed to these calls.
				UISprite spriteLock = createObjectSprite(objLock, "lock", "br_lock", START_DEPTH + 1);
				objLock.transform.parent = objButton.transform;
				objLock.transform.localPosition = Vector3.zero;
				objLock.transform.localScale = BUTTON_SIZE;

				//ロック解除ボタンスプライト
				GameObject objLockButton = new GameObject();
				UISprite spriteLockButton = createObjectSprite(objLockButton, "lock_button", "br_lock_button", START_DEPTH + 2);
				objLockButton.transform.parent = objButton.transform;
				objLockButton.transform.localPosition = new Vector3(-2.0f, 1.0f, -1.0f);
				objLockButton.transform.localScale = LOCK_BUTTON_SIZE;

				//ロック解除ボタン
				UIButton button = objLockButton.AddComponent<UIButton>();

				//ボタンメッセージ
				buttonMessage = objLockButton.AddComponent<UIButtonMessage>();
				buttonMessage.target = m_menuObject;
				buttonMessage.functionName = "unlock" + strNo2 + "Scene";

				//ボタンコライダー
				buttonCollider = objLockButton.AddComponent<BoxCollider>();
				buttonCollider.isTrigger = true;

				//ロックアニメスプライト
				GameObject objWhite = new GameObject();
				UISprite spriteWhite = createObjectSprite(objWhite, "lock_white", "br_lock_white", START_DEPTH + 3);
				objWhite.transform.parent = objButton.transform;
				objWhite.transform.localPosition = Vector3.zero;
				objWhite.transform.localScale = LOCK_WHITE_SIZE;
				// The overlay starts invisible; unlockAnimation fades it in.
				spriteWhite.alpha = 0.0f;

				//ボタンコライダー無効
				objButton.GetComponent<BoxCollider>().enabled = false;
			}

			//管理List追加
			m_buttonObjectList.Add(objButton);
			m_lockList.Add(lockFlg);
		}
	}

	//--------------------------------
	//ボタン有効化
	//--------------------------------
	public void enableButton()
	{
		// cnt walks m_lockList in step with the foreach over the buttons.
		int cnt = 0;
		foreach(GameObject buttonObj in m_buttonObjectList)
		{
			//有効化
			buttonObj.SetActive(true);
			if(m_lockList[cnt] == false)
			{
				buttonObj.GetComponent<BoxCollider>().enabled = true;
			}
			else
			{
				// A locked button keeps its main collider off; only its key is enabled.
				buttonObj.transform.FindChild("lock_button").GetComponent<UIButton>().isEnabled = true;
			}
			cnt++;
		}
	}

	//--------------------------------
	//ボタン無効化
	//--------------------------------
	public void disableButton(int no)
	{
		int cnt = 0;
		foreach(GameObject buttonObj in m_buttonObjectList)
		{
			//無効化
			buttonObj.SetActive(true);
			if(m_lockList[cnt] == false)
			{
				buttonObj.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				buttonObj.transform.FindChild("lock_button").GetComponent<UIButton>().isEnabled = false;
			}
			cnt++;
		}
		// -1 leaves every button visible; any other number hides that button, e.g. no = 2 hides
		// Button_03.
		if (no != -1)
		{
			m_buttonObjectList[no].SetActive(false);
		}
	}

	//--------------------------------
	//ロック解除
	//--------------------------------
	public IEnumerator unlockAnimation(int no)
	{
		// no is the unlock slot; 6 + no turns it back into the button index, so slot 0 is
		// Button_07.
		int idx = 6 + no;
		//ロックスプライト
		UISprite spriteLock = m_buttonObjectList[idx].transform.FindChild("lock").GetComponent<UISprite>();
		//内側スプライト
		UISprite spriteWhite = m_buttonObjectList[idx].transform.FindChild("lock_white").GetComponent<UISprite>();
		//鍵スプライト
		UISprite spriteButton = m_buttonObjectList[idx].transform.FindChild("lock_button").GetComponent<UISprite>();
		//エフェクト
		spriteWhite.gameObject.SetActive(false);
		spriteWhite.gameObject.SetActive(true);
		// Adds 0.04 alpha per frame, so the fade from 0 takes about 25 frames.
		while(spriteWhite.alpha < 1.0f)
		{
			spriteWhite.alpha += 0.04f;
			yield return null;
		}
		spriteLock.enabled = false;
		spriteWhite.enabled = false;

		//パーティクル再生
		GameObject particleObj = (GameObject)Instantiate(Resources.Load("Effect/Eff_Unlock"));
		particleObj.transform.parent = gameObject.transform.parent;
		particleObj.transform.localPosition = m_buttonObjectList[idx].transform.localPosition;
		particleObj.particleSystem.Play();
		// The effect object is destroyed after four times its particle system's duration.
		Destroy(particleObj, particleObj.particleSystem.duration * 4);
		particleObj.renderer.material.renderQueue = 4000;
		m_flashObject.flashOn();
		SoundPlayer.instance.playSE("Title04");
		//エフェクト待機
		while(m_flashObject.FlashFlg)
		{
			yield return null;
		}

		//ロック解除
		m_lockList[idx] = false;
		Destroy(spriteLock.gameObject);
		Destroy(spriteWhite.gameObject);
		Destroy(spriteButton.gameObject);
		enableButton();
	}
}
