/*
 * Switches off every UIButton listed in m_buttons at once.
 */
using UnityEngine;

public class ButtonUtility : MonoBehaviour {

    public UIButton[] m_buttons = null;                     //管理するボタンたち

    //ボタンの押下不可
    public void disableButtons(){
        if(m_buttons != null){
            foreach(UIButton b in m_buttons){
                b.isEnabled = false;
            }
        }
    }

}
