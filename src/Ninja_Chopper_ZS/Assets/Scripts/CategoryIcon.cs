/*
 * Builds a row of eleven category buttons under this object when it starts, then slides the row
 * into place. Each button sends a numbered message to m_mainObject when clicked. All buttons start
 * disabled, and the slide's finish callback re-enables them through enableButton. disableButton
 * and disableOneButton turn off all buttons or a single one.
 */
using UnityEngine;
using System.Collections.Generic;

public class CategoryIcon : SpriteObject {
	//定数
	private const int BUTTON_MAX = 11;
	private const float BUTTON_SIZE = 114f;
	private const float BUTTON_SPACE = 120.0f;

	//変数
	private Vector3 BUTTON_POSITION = new Vector3(-368.0f, -240.0f, 0.0f);
	private List<GameObject> m_buttonObjectList;
	[SerializeField]
	private GameObject m_mainObject;
    [SerializeField]
    private SliderArrow m_sliderArrow;
	[SerializeField]
	private BoxCollider m_scrollCollider;

	private void Start()
	{
		//ボタンスタート位置
		Vector3 pos = BUTTON_POSITION;

		//ボタンのオブジェクト生成
		m_buttonObjectList = new List<GameObject>();
		for(int i = 0; i < BUTTON_MAX; i++)
		{
			// Two-digit number from the index, so i = 0 gives "01" and i = 10 gives "11". It feeds
			// the object name, the sprite name and the message name alike.
			string strNameNumber = (i+1).ToString().PadLeft(2,'0');
            GameObject objButton = new GameObject();
			createObjectSprite(objButton, "Button" + strNameNumber, "sh_category_" + strNameNumber);
			objButton.transform.parent = gameObject.transform;
			objButton.transform.localPosition = pos + new Vector3(BUTTON_SPACE * i, 0.0f, 0.0f);
			objButton.transform.localScale = new Vector3(BUTTON_SIZE, BUTTON_SIZE, 1.0f);
			objButton.AddComponent<UIDragPanelContents>();
			objButton.AddComponent<UIButton>();
			BoxCollider buttonCollider = objButton.AddComponent<BoxCollider>();
			buttonCollider.isTrigger = true;
			buttonCollider.center = new Vector3(0.0f, 0.0f, 0.0f);
			UIButtonMessage buttonMessage = objButton.AddComponent<UIButtonMessage>();
			buttonMessage.target = m_mainObject;
			// A click sends a message such as "open03Parts" to m_mainObject, so the number here
			// lines up with the sprite "sh_category_03".
			buttonMessage.functionName = "open" + strNameNumber + "Parts";
			m_buttonObjectList.Add(objButton);
		}

		//開始位置へ移動
        TweenPosition tp = TweenPosition.Begin(gameObject, 0.5f, Vector3.zero);
		// The start key has slope 2 and the end key slope 0, so the row moves fast at first and
		// eases to a stop at zero.
		tp.animationCurve.MoveKey(0, new Keyframe(0.0f, 0.0f, 2.0f, 2.0f));
		tp.animationCurve.MoveKey(1, new Keyframe(1.0f, 1.0f, 0.0f, 0.0f));
		tp.eventReceiver = gameObject;
		tp.callWhenFinished = "enableButton";
		// Buttons stay disabled while the row slides in. They come back only through the tween's
		// callWhenFinished, which names enableButton.
		disableButton();
        m_sliderArrow.AllActive = true;
	}

    //--------------------------------
    //ボタン有効化
    //--------------------------------
    public void enableButton()
    {
        foreach(GameObject buttonObj in m_buttonObjectList)
        {
            UIButton button = buttonObj.GetComponent<UIButton>();
            button.isEnabled = true;
        }
	}

    //--------------------------------
    //ボタン無効化
    //--------------------------------
    public void disableButton()
    {
        foreach(GameObject buttonObj in m_buttonObjectList)
        {
            UIButton button = buttonObj.GetComponent<UIButton>();
            button.isEnabled = false;
        }
	}

    //--------------------------------
    //個別ボタン無効化
    //--------------------------------
    //引数		無効化ボタンナンバー
    public void disableOneButton(int no)
    {
        // An index at or past the list count is ignored.
        if (no >= m_buttonObjectList.Count)
        {
            return;
        }
        m_buttonObjectList[no].GetComponent<UIButton>().isEnabled = false;
    }
}
