/*
 * Plays an unroll or roll-up animation: it changes a sprite's fillAmount and slides a piece object
 * sideways in step, then sends a named message to a receiver when it finishes. Start caches the
 * sprite and the piece's rest position, and setFunction must supply the receiver before an
 * animation ends. The fill and a 0–1 progress value change by 1/Duration per second, and full
 * progress puts the piece 764 units right of its rest position.
 */
using UnityEngine;

public class TrainingRoll : MonoBehaviour
{
    //定数
    private const float PIECE_MOVED = 764.0f;

    //変数
    public GameObject m_rollObject;
    public GameObject m_pieceObject;
    private UISprite m_rollSprite;
    /// <summary>
    /// Seconds for a full animation; the step per second is 1/m_duration, so 0.5 gives 2 per
    /// second.
    /// </summary>
    private float m_duration = 1.0f;
    /// <summary>
    /// 0 is idle, 1 unrolling and 2 rolling up; Update acts only on 1 and 2.
    /// </summary>
    private int m_playMode = 0;
    private GameObject m_rButtonObject;
    private Vector3 m_rButtonPos;
    private Vector3 m_piecePos;
    /// <summary>
    /// Progress from 0 to 1 that scales PIECE_MOVED.
    /// </summary>
    private float m_pieceX;
    private GameObject m_eventReceiver;
    private string m_callWhenFinished;

    //--------------------------------
    //初期化
    //--------------------------------
    private void Start()
    {
        m_rollSprite = m_rollObject.GetComponent<UISprite>();
        m_piecePos = m_pieceObject.transform.localPosition;
    }

    //--------------------------------
    //更新
    //--------------------------------
    private void Update()
    {
        float inc = 1.0f / m_duration;
        switch (m_playMode)
        {
            case 1:     //展開
                m_rollSprite.fillAmount += inc * Time.deltaTime;
                m_pieceX += inc * Time.deltaTime;
                if (m_rollSprite.fillAmount >= 1.0f)
                {
                    // Clamps the fill and returns to idle, so the finish message is sent once.
                    m_rollSprite.fillAmount = 1.0f;
                    m_pieceX = 1.0f;
                    m_playMode = 0;
                    m_eventReceiver.SendMessage(m_callWhenFinished);
                }
                // At m_pieceX = 0.5 the piece sits 382 units right of its rest x.
                m_pieceObject.transform.localPosition = new Vector3(m_piecePos.x + m_pieceX * PIECE_MOVED, m_piecePos.y, m_piecePos.z);
                break;

            case 2:     //収納
                m_rollSprite.fillAmount -= inc * Time.deltaTime;
                m_pieceX -= inc * Time.deltaTime;
                if (m_rollSprite.fillAmount <= 0.0f)
                {
                    m_rollSprite.fillAmount = 0.0f;
                    m_pieceX = 0.0f;
                    m_playMode = 0;
                    m_eventReceiver.SendMessage(m_callWhenFinished);
                }
                m_pieceObject.transform.localPosition = new Vector3(m_piecePos.x + m_pieceX * PIECE_MOVED, m_piecePos.y, m_piecePos.z);
                break;
        }
    }

    //--------------------------------
    //ロールアニメスタート
    //--------------------------------
    public void startRollAnimation(bool playMode)
    {
        if (playMode == true)
        {
            m_rollSprite.fillAmount = 0.0f;
            m_pieceX = 0.0f;
            setRollActive(true);
        }
        else
        {
            // Rolling up always starts from fully open. Nothing deactivates the objects when it
            // ends.
            m_pieceX = 1.0f;
            m_rollSprite.fillAmount = 1.0f;
        }
        m_playMode = playMode == true ? 1 : 2;
    }

    //--------------------------------
    //呼び出しメソッドセット
    //--------------------------------
    public void setFunction(GameObject eventReceiver, string callWhenFinished)
    {
        m_eventReceiver = eventReceiver;
        m_callWhenFinished = callWhenFinished;
    }

    //--------------------------------
    //ロール表示設定
    //--------------------------------
    public void setRollActive(bool active)
    {
        m_rollObject.SetActive(active);
        m_pieceObject.SetActive(active);
    }

    //--------------------------------
    //アニメ時間セッター（速度）
    //--------------------------------
    public float Duration
    {
        set { this.m_duration = value; }
    }

    //--------------------------------
    //ロールボタンオブジェクトプロパティ
    //--------------------------------
    public GameObject RollButtonObject
    {
        // Stored for callers; nothing in this class reads it.
        get { return m_rButtonObject; }
        set { m_rButtonObject = value; }
    }

    //--------------------------------
    //ロールボタン座標プロパティ
    //--------------------------------
    public Vector3 RollButtonPosition
    {
        get { return m_rButtonPos; }
        set { m_rButtonPos = value; }
    }
}
