/*
 * Connects seven UISliders under this object to the SliderManager on the object tagged "Girl_M".
 * At start each slider takes its value from the manager and sends its change events to that
 * object, using a function name the manager supplies. The save methods write the manager's current
 * values to SaveData, either one slider by index or all seven. dragEnable and dragDisable reset
 * the parent panel's scroll position and switch its dragging on or off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderScroll : MonoBehaviour
{
    //変数宣言
    private const int SLIDER_NUM = 7;
    private List<GameObject> m_sliderList;
    private SliderManager m_slManager;

    private UIDraggablePanel m_dragPanel;
    private UIPanel m_panel;

    //--------------------------------
    //初期化
    //--------------------------------
    private void Start()
    {
        m_sliderList = new List<GameObject>();
        for (int i = 0; i < SLIDER_NUM; ++i )
        {
            // Children must be named Slider01 to Slider07. The single "0" prefix gives two digits
            // only while i + 1 stays below 10.
            m_sliderList.Add(
                gameObject.transform.FindChild("Slider0" + (i+1)).gameObject
                );
        }

        //スライダーとイベントを同期
        GameObject girl = GameObject.FindGameObjectWithTag("Girl_M");
        m_slManager = girl.GetComponent<SliderManager>();
        int sliderNo = 0;
        // sliderNo follows list order, so Slider01 is index 0 in the manager and in SaveData.
        foreach (GameObject sliderGo in m_sliderList)
        {
            UISlider sl = sliderGo.GetComponent<UISlider>();
            sl.sliderValue = m_slManager.getSliderValue(sliderNo);
            sl.eventReceiver = girl;
            sl.functionName = m_slManager.getSliderFunctionName(sliderNo);
            sliderNo++;
        }

        // The parent object holds both the draggable panel and the panel whose clipping it
        // scrolls.
        GameObject sliderObject = gameObject.transform.parent.gameObject;
        m_dragPanel = sliderObject.GetComponent<UIDraggablePanel>();
        m_panel = sliderObject.GetComponent<UIPanel>();
    }

    //--------------------------------
    //スライダー値セーブ
    //--------------------------------
    public void saveAllSliderValue()
    {
        for(int i=0; i < SLIDER_NUM; i++)
        {
            SaveData.saveBodySlider(i, m_slManager.getSliderValue(i));
        }
    }

    //--------------------------------
    // スクロールビューを有効にする
    //--------------------------------
    public void dragEnable()
    {
        // The position is reset before dragging turns on, so scrolling always starts from the same
        // place.
        initDraggableX();
        m_dragPanel.enabled = true;
    }

    //--------------------------------
    // スクロールビューを無効にする
    //--------------------------------
    private void dragDisable()
    {
        initDraggableX();
        m_dragPanel.enabled = false;
    }

    //--------------------------------
    // スクロールビュー初期位置
    //--------------------------------
    private void initDraggableX()
    {
        // Clip range x = 150 and panel local x = -0.5 are set together to return the view to the
        // same starting scroll point.
        Vector4 pCR = m_panel.clipRange;
        pCR.x = 150.0f;
        m_panel.clipRange = pCR;

        Vector3 pLV = m_panel.gameObject.transform.localPosition;
        pLV.x = -0.5f;
        m_panel.gameObject.transform.localPosition = pLV;
    }

    //--------------------------------
    // スライダー値セーブ
    //--------------------------------
    //引数：スライダーナンバー
    private void saveSliderValue(int slNo)
    {
        // The saved value comes from the manager, not from the UISlider.
        SaveData.saveBodySlider(slNo, m_slManager.getSliderValue(slNo));
    }

    //以下、7項目セーブ用（エディタから呼ぶ）
    private void saveHeightSlider()
    {
        // Each of these saves one slider, using a PARTS value as its index. The enum order must
        // therefore match Slider01 to Slider07.
        saveSliderValue((int)PARTS.HEIGHT);
    }

    private void saveHeadSlider()
    {
        saveSliderValue((int)PARTS.HEAD);
    }

    private void saveEyeSlider()
    {
        saveSliderValue((int)PARTS.EYE);
    }

    private void saveArmSlider()
    {
        saveSliderValue((int)PARTS.ARM);
    }

    private void saveBustSlider()
    {
        saveSliderValue((int)PARTS.BUST);
    }

    private void saveWaistSlider()
    {
        saveSliderValue((int)PARTS.WAIST);
    }

    private void saveLegSlider()
    {
        saveSliderValue((int)PARTS.LEG);
    }
}
