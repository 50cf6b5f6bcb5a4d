/*
 * Plays a timed intro sequence as a step machine on m_dirMode: each step waits on m_dirCnt seconds
 * or on the fade object's WaitFlg, pans m_allParent and m_frontObject together, and advances.
 * Fades cover the position jumps between pans, and the last step shrinks the parent from 4x toward
 * 1.1 before endFunction.
 */
using UnityEngine;

public class TakiDirection : GameDirection {

	public GameObject m_allParent;
	public GameObject m_frontObject;

	/*
	 * 開始
	 */
	public override void Start(){
		base.Start ();

		//スケール設定
		m_allParent.transform.localScale = new Vector3(2f,2f,1);
		m_allParent.transform.localPosition = new Vector3(400f,0f,0f);


	}

	/*
	 * 更新
	 */
	public override void Update () {
		
		switch(m_dirMode){
		//フェードイン〜メインタイトル開始
		case 0:
			{
				//0.6秒後にメインタイトル開始
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 0.6f) {
					m_dirCnt = 0f;
					startMainTitle ();
					m_dirMode++;
				}
				break;
			}
		//2.8秒後にフェードアウトを開始し、BGM再生
		case 1:
			{
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2.8f) {
					m_dirCnt = 0f;
					m_fadeObject.startReturnFade(0.5f);
					m_bgmMode = 1;
					m_dirMode++;
				}
				break;
			}
		//少し移動
		case 2:
			{
				moveParent(20f);
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2f) {
					m_fadeObject.startFade(0.5f,0.5f);
					m_dirCnt = 0f;
					m_dirMode++;
				}
				break;
			}
		//さらに移動し、フェード後に位置を切り替え
		case 3:
			{
				moveParent(20f);
				// The jump waits for WaitFlg from the fade started in the previous step, and
				// m_dirCnt was already reset there for step 4.
				if(m_fadeObject.WaitFlg){
					m_allParent.transform.localPosition =  new Vector3(-100f,-300f,0);
					m_frontObject.transform.localPosition = Vector3.zero;
					m_dirMode++;
				}
				break;
			}
		//逆方向に移動
		case 4:
			{
				moveParent(-20f);
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2.5f) {
					m_fadeObject.startFade(0.5f,0.5f);
					m_dirCnt = 0f;
					m_dirMode++;
				}
				break;
			}
		//これまでのズームをいっきに元に戻しつつ、拡大用のスケール化
		case 5:
			{
				moveParent(-20f);
				if(m_fadeObject.WaitFlg){
					m_frontObject.transform.localPosition = Vector3.zero;
					m_allParent.transform.localPosition = Vector3.zero;
					m_allParent.transform.localScale = new Vector3(4f,4f,1);
					m_dirMode++;
				}
				break;
			}
		//そして全体に大きく拡大化。一定の大きさになったら終わり
		case 6:
			{
				// The scale drops 2 per second, so from 4 it takes about 1.45 seconds to reach
				// 1.1.
				scaleParent(-2f);
				if(m_allParent.transform.localScale.x <= 1.1f){
					m_endFlg = true;
					endFunction();
				}
				break;
			}
		}

		base.Update ();

	}

	/*
	 * 動かす
	 */
	private void moveParent(float spd){

		// Both objects move by the same amount, 20 units per second at spd 20, so they stay
		// aligned.
		m_allParent.transform.localPosition += new Vector3( Time.deltaTime  * spd,0,0);
		m_frontObject.transform.localPosition += new Vector3(Time.deltaTime  * spd,0,0);

	}

	/*
	 * ズームインアウト
	 */
	private void scaleParent(float scale){
		
		m_allParent.transform.localScale += new Vector3( Time.deltaTime * scale, Time.deltaTime * scale,0);
		
	}

	public override void endFunction(){
		base.endFunction();

		//座標を完全に戻す
		m_allParent.transform.localScale = new Vector3(1.1f,1.1f,1);
		m_allParent.transform.localPosition = Vector3.zero;
		m_frontObject.transform.localPosition = Vector3.zero;

	}
}
