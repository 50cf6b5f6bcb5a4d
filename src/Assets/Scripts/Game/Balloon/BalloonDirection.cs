/*
 * Plays a timed intro sequence with a seven-step state machine in m_dirMode, timed by m_dirCnt,
 * both inherited from GameDirection. Each Update runs the current step and then base.Update. After
 * the main title and a return fade, the parent is panned right, faded, moved to a new spot and
 * panned left, then faded again. It is then reset to the origin at scale 4 and shrunk until its x
 * scale reaches 1.1. At that point m_endFlg is set and endFunction pins the final pose.
 */
using UnityEngine;

/// <summary>
/// ゲーム演出クラス (Balloon)
/// </summary>
public class BalloonDirection : GameDirection
{
	/// <summary>
	/// 親オブジェクト
	/// </summary>
	public GameObject m_allParent;

	/// <summary>
	/// ゲーム演出クラスの初期化
	/// </summary>
	public override void Start()
	{
		base.Start();

		//------------------------------------------------//
		// 親オブジェクトの座標・大きさの初期化
		//------------------------------------------------//
		m_allParent.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);						// 親オブジェクトのscale
		// Scale 2 at offset (400, -100) is the pose that step 2 starts panning right from.
		m_allParent.transform.localPosition = new Vector3(400.0f, -100.0f, 0.0f);			// 親オブジェクトのposition
	}

	/// <summary>
	/// ゲーム演出クラスの更新処理
	/// </summary>
	public override void Update()
	{
		switch( m_dirMode )
		{
			//------------------------------------------------//
			// ステータス(0) : メインタイトル表示待機
			//------------------------------------------------//
			case 0:
				// m_dirCnt sums real seconds per frame and is zeroed on every step change, so each
				// threshold counts from the start of its own step.
				m_dirCnt += Time.deltaTime;
				if( m_dirCnt >= 0.6f )
				{
					m_dirCnt = 0.0f;
					startMainTitle();
					m_dirMode++;
				}
				break;

			//------------------------------------------------//
			// ステータス(1) : ゲーム説明待機
			//------------------------------------------------//
			case 1:
				m_dirCnt += Time.deltaTime;
				if( m_dirCnt >= 2.8f )
				{
					m_dirCnt = 0.0f;
					// m_bgmMode is set to 1 at the same moment the return fade starts.
					m_fadeObject.startReturnFade(0.5f);
					m_bgmMode = 1;
					m_dirMode++;
				}
				break;

			//------------------------------------------------//
			// ステータス(2) : キャラクター表示待機
			//------------------------------------------------//
			case 2:
				// At 20 units per second for 2 seconds the parent drifts about 40 units right
				// before the fade starts, and step 3 keeps it moving during the fade.
				moveParent(20.0f);
				m_dirCnt += Time.deltaTime;
				if( m_dirCnt >= 2.0f )
				{
					m_fadeObject.startFade(0.5f, 0.5f);
					m_dirCnt = 0.0f;
					m_dirMode++;
				}
				break;

			//------------------------------------------------//
			// ステータス(3) : フェードアウト終了待機
			//------------------------------------------------//
			case 3:
				moveParent(20.0f);
				// The step changes only once the fade object's WaitFlg turns true, so the jump to
				// (-300, -200) is hidden by the fade rather than visible.
				if( m_fadeObject.WaitFlg )
				{
					m_allParent.transform.localPosition = new Vector3(-300.0f, -200.0f, 0.0f);	// 親オブジェクトの表示座標
					m_dirMode++;
				}
				break;

			//------------------------------------------------//
			// ステータス(4) : キャラクター表示待機
			//------------------------------------------------//
			case 4:
				// Same pan in the opposite direction, lasting 2.5 seconds before the next fade.
				moveParent(-20.0f);
				m_dirCnt += Time.deltaTime;
				if( m_dirCnt >= 2.5f )
				{
					m_fadeObject.startFade(0.5f, 0.5f);
					m_dirCnt = 0.0f;
					m_dirMode++;
				}
				break;

			//------------------------------------------------//
			// ステータス(5) : フェードアウト終了待機
			//------------------------------------------------//
			case 5:
				moveParent(-20.0f);
				if( m_fadeObject.WaitFlg )
				{
					// While the second fade is at WaitFlg the parent is recentred and blown up to
					// scale 4, the start point of the shrink in step 6.
					m_allParent.transform.localPosition = Vector3.zero;						// 親オブジェクトの表示座標
					m_allParent.transform.localScale = new Vector3(4.0f, 4.0f, 1.0f);		// 親オブジェクトのscale
					m_dirMode++;
				}
				break;

			//------------------------------------------------//
			// ステータス(6) : 演出終了判定待機
			//------------------------------------------------//
			case 6:
				// Shrinking at 2 per second takes about (4 - 1.1) / 2 = 1.45 s. Because each frame
				// steps by deltaTime, x can land slightly below 1.1, and endFunction snaps it
				// back.
				scaleParent(-2.0f);
				if( m_allParent.transform.localScale.x <= 1.1f )
				{
					m_endFlg = true;
					endFunction();
				}
				break;
		}
		
		// 基底クラスの更新処理
		base.Update();
	}
	
	/// <summary>
	/// 親オブジェクトの移動
	/// </summary>
	/// <param name="spd">スピード</param>
	private void moveParent( float spd )
	{
		// Per-frame displacement is spd times deltaTime, so the pan speed does not depend on frame
		// rate. For example, 20 at 60 fps moves about 0.33 units.
		m_allParent.transform.localPosition += new Vector3(Time.deltaTime * spd, 0.0f, 0.0f);
	}
	
	
	/// <summary>
	/// 親オブジェクトの拡縮
	/// </summary>
	/// <param name="scale">拡縮値</param>
	private void scaleParent( float scale )
	{
		// Only x and y scale change, so the z scale of 1 set elsewhere is kept.
		m_allParent.transform.localScale += new Vector3(Time.deltaTime * scale, Time.deltaTime * scale, 0.0f);
	}
	
	
	/// <summary>
	/// 演出終了関数
	/// </summary>
	public override void endFunction()
	{
		base.endFunction();
		
		//------------------------------------------------//
		// 親オブジェクトの座標・大きさの初期化
		//------------------------------------------------//
		m_allParent.transform.localScale = new Vector3(1.1f, 1.1f, 1.0f);						// 親オブジェクトのscale
		// The closing pose of scale 1.1 at the origin matches the threshold step 6 waits for.
		m_allParent.transform.localPosition = Vector3.zero;												// 親オブジェクトのposition
	}
}
