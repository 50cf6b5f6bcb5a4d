/*
 * Runs a timed sequence on m_allParent. After the main title it fades the screen and pans the
 * group right, then jumps it and pans it left. It then shows the group centered at 4× scale and
 * shrinks it to 1.1× before ending. Update steps m_dirMode through seven states, timing each with
 * m_dirCnt and waiting on m_fadeObject.WaitFlg after fades, and calls base.Update on every frame.
 */
using UnityEngine;

//-----------------------------------------------------
// 卵がひかる演出
//-----------------------------------------------------
public class EggDirection : GameDirection
{
	/// <summary>
	/// 全体
	/// </summary>
	public GameObject m_allParent;

	public override void Start()
	{
		base.Start();
		m_allParent.transform.localScale = new Vector3( 2f, 2f, 1f );
		m_allParent.transform.localPosition = new Vector3( 400f, -100f, 0f );
	}
	
	/// <summary>
	/// 呼ばれてから終了まで
	/// </summary>
	public override void Update()
	{
		switch( m_dirMode ){

		// 演出開始
		case 0:
			m_dirCnt += Time.deltaTime;
			if( m_dirCnt >= 0.6f ){
				m_dirCnt = 0f;
				
				// タイトル表示
				startMainTitle();
				m_dirMode++;
			}
			break;
			
		// 名前が出るのを待つ
		case 1:
			m_dirCnt += Time.deltaTime;
			if( m_dirCnt >= 2.8f ){
				m_dirCnt = 0f;
				
				// 画面を暗くする（開始）
				m_fadeObject.startReturnFade( 0.5f );
				m_bgmMode = 1;
				
				m_dirMode++;
			}
			break;
			
		// 暗くなるのを待つ（右に移動）
		case 2:
			// Pans right at 20 units per second through both this state and the next.
			moveParent( 20f );
			m_dirCnt += Time.deltaTime;
			if( m_dirCnt >= 2f ){
				m_fadeObject.startFade( 0.5f, 0.5f );
				m_dirCnt = 0f;
				m_dirMode++;
			}
			break;
			
		// その後移動
		case 3:
			moveParent( 20f );
			if( m_fadeObject.WaitFlg ){
				// Switches to the second framing only once m_fadeObject.WaitFlg is set.
				m_allParent.transform.localPosition = new Vector3( -300f, -200f, 0f );
				m_dirMode++;
			}
			break;

		// 画像を左に移動
		case 4:
			moveParent( -20f );

			m_dirCnt += Time.deltaTime;
			if( m_dirCnt >= 2.5f ){
				m_fadeObject.startFade( 0.5f, 0.5f );
				m_dirCnt = 0f;
				m_dirMode++;
			}
			break;

		case 5:
			moveParent( -20f );
			
			if( m_fadeObject.WaitFlg ){
				m_allParent.transform.localPosition = Vector3.zero;
				m_allParent.transform.localScale = new Vector3( 4f, 4f, 1f );
				m_dirMode++;
			}
			break;

		// 終了待ち
		case 6:
			// Shrinks by 2 per second, so going from 4× to the 1.1 limit takes about 1.45 s.
			scaleParent( -2f );

			if( m_allParent.transform.localScale.x <= 1.1f ){
				m_endFlg = true;
				endFunction();
			}
			break;
			
		}
		
		base.Update();
	}
	
	/// <summary>
	/// 親を移動
	/// </summary>
	private void moveParent( float spd )
	{
		m_allParent.transform.localPosition += new Vector3( Time.deltaTime * spd, 0f, 0f );
	}
	
	/// <summary>
	/// 親を拡大
	/// </summary>
	private void scaleParent( float scale )
	{
		m_allParent.transform.localScale += new Vector3( Time.deltaTime * scale, Time.deltaTime * scale, 0f );
	}	
	
	/// <summary>
	/// 終了
	/// </summary>
	public override void endFunction()
	{
		base.endFunction();
		// Snaps to the final centered 1.1× framing, so the end state is exact even when the last
		// frame shrank past 1.1.
		m_allParent.transform.localScale = new Vector3( 1.1f, 1.1f, 1f );
		m_allParent.transform.localPosition = Vector3.zero;
	}
	
}
