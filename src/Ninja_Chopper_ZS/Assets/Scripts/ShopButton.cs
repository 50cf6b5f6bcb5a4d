/*
 * Records which of two button handlers last ran as a number: 0 for none, 1 for the first and 2 for
 * the second. ButtonFlg reads it and resets it.
 */
using UnityEngine;

public class ShopButton : MonoBehaviour
{
    /// <summary>
    /// Nothing in this class clears the value, so a press stays recorded until ButtonFlg is set.
    /// </summary>
    private int m_buttonFlg = 0;
	
	//--------------------------------
	//ボタンが押された
	//--------------------------------
    private void onButton()
    {
        m_buttonFlg = 1;
    }
    
	//--------------------------------
	//セカンドボタンが押された
	//--------------------------------
    private void onButtonSecond()
    {
        m_buttonFlg = 2;
    }

	//--------------------------------
	//プロパティ
	//--------------------------------
    public int ButtonFlg
    {
        get { return this.m_buttonFlg; }
        set { this.m_buttonFlg = value; }
    }
}
