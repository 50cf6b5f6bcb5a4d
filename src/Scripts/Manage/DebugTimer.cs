/*
 * Shows elapsed seconds on a label built in Start, counting only while TimeFlg is true.
 */
using UnityEngine;

public class DebugTimer : MonoBehaviour 
{
	private UILabel m_timeLabel;
	private float m_gameTime;
	private bool m_timeFlg;
	
	//============================================
	// 初期化処理
	//============================================
	void Start () 
	{
		// 時間ラベルの作成
		GameObject labelTime = new GameObject("TimeLabel");
		
		// 親オブジェクトの設定
		labelTime.transform.parent = this.gameObject.transform;
		// ローカル座標の設定
		labelTime.transform.localPosition = new Vector3(0,280,0);
		// サイズの設定
		labelTime.transform.localScale = new Vector3(60,60,0);
		
		// UIフォント、フォント設定
		m_timeLabel = labelTime.AddComponent<UILabel>();
		m_timeLabel.effectStyle = UILabel.Effect.Outline;
		// Expects a prefab at Resources/Font/Arial60 that carries a UIFont component.
		GameObject font = (GameObject)UnityEngine.Resources.Load("Font/Arial60");
		m_timeLabel.font = font.GetComponent<UIFont>();
		m_timeLabel.text = "0.0";

	}
	
	//============================================
	// 更新処理
	//============================================
	void Update () 
	{
		if(m_timeFlg)
		{
			// Clearing TimeFlg pauses the count; nothing here resets it, so setting the flag again
			// resumes from the stored total.
			m_gameTime += Time.deltaTime;
			// "f2" keeps two decimals, so 1.2345 seconds shows as "1.23".
			m_timeLabel.text = m_gameTime.ToString("f2");
		}
	}
	
	
	//============================================
	// プロパティ
	//============================================
	public bool TimeFlg{
		get{return m_timeFlg;}
		set{m_timeFlg = value;}
	}
	
}
