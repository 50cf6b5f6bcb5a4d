/*
 * Plays the build stage's opening on the scene's root object, which Start places 3600 units below
 * its rest position at 1.5 scale. Update steps m_dirMode through these stages: a 0.6 s wait, then
 * startMainTitle, then a 2.8 s wait that ends in a 0.5 s fade and m_bgmMode = 1, then a rise at
 * 800 units per second, then a shrink at 0.5 per second. Once the scale reaches 1.3, m_endFlg is
 * set. endFunction snaps to that same final layout.
 */
using UnityEngine;

public class BuildDirection : GameDirection {

	// 定数定義 //
	
	private const float LAST_SCALE = 1.3f;

	// 変数宣言 //
	
	public 	GameObject m_allParent;

	// 関数定義 //

	/// <summary>
	/// スタート関数
	/// </summary>
	public override void Start() {
		base.Start();

		// 親オブジェクトの座標を設定
		this.m_allParent.transform.localPosition = new Vector3(0f, -3600f, 0f);
		this.m_allParent.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

	}

	/// <summary>
	/// 更新関数
	/// </summary>
	public override void Update() {

		switch(m_dirMode) {

			// タイトルパネルずらし文まち
			case 0:
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 0.6f) {
					m_dirCnt = 0f;
					this.startMainTitle();
					m_dirMode++;
				}
				break;
			// タイトルパネル移動
			case 1:
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2.8f) {
					m_dirCnt = 0f;
					this.m_fadeObject.startReturnFade(0.5f);
					this.m_bgmMode = 1;
					m_dirMode++;
				}
				break;
			// 下から移動
			case 2:
				this.moveParent(800f);
				// Starting from -3600, the rise takes about 4.5 s. Snapping to zero removes any
				// overshoot left by a long frame.
				if (this.m_allParent.transform.localPosition.y >= 0f) {
					this.m_allParent.transform.localPosition = Vector3.zero;
					m_dirMode++;
				}
				break;
			// 拡大縮小
			case 3:
				this.scaleParent(-0.5f);
				// Going from 1.5 to 1.3 takes about 0.4 s. Nothing clamps the scale here;
				// endFunction sets exactly 1.3.
				if (this.m_allParent.transform.localScale.x <= LAST_SCALE) {
					this.m_endFlg = true;
				}
				break;
		}

		base.Update();

	}

	
	/// <summary>
	/// 親オブジェクト移動処理
	/// </summary>
	/// <param name="spd">移動速度</param>
	private void moveParent(float spd) {
		this.m_allParent.transform.localPosition += 
			new Vector3(0f, Time.deltaTime * spd, 0f);
	}
	
	/// <summary>
	/// 親オブジェクトの拡大縮小処理
	/// </summary>
	/// <param name="scale">拡大縮小速度</param>
	private void scaleParent(float scale) {
		// Only x and y change; z scale stays as it was.
		this.m_allParent.transform.localScale += 
			new Vector3(Time.deltaTime * scale, Time.deltaTime * scale, 0f);
	}
	
	/// <summary>
	/// ディレクション終了処理
	/// </summary>
	public override void endFunction() {
		base.endFunction();

		// 親オブジェクトの座標を設定
		this.m_allParent.transform.localScale = new Vector3(LAST_SCALE, LAST_SCALE, 1f);
		this.m_allParent.transform.localPosition = Vector3.zero;

	}


}
