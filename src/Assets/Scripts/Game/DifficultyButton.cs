/*
 * Records a one-way flag set by onButton; ButtonFlg reports it, and nothing here clears it.
 */
using UnityEngine;

// 難易度選択ボタン
public class DifficultyButton : MonoBehaviour
{
    // フラグ
    private bool m_buttonFlg;

    void onButton() {
        m_buttonFlg = true;
    }

    // ボタンのフラグ
    public bool ButtonFlg {
        get{ return m_buttonFlg; }
    }
}
