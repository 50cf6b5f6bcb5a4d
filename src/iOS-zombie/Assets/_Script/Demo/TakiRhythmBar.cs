/*
 * Builds the timing line: a full-width bar at BAR_Y and one target per lane at the X values read
 * from TakiRhythmManager. Every piece starts transparent and fades in over 0.5 s. The parent must
 * carry a TakiRhythmManager; otherwise GetComponent gives null and the first use of manager
 * throws.
 */
using UnityEngine;

//--------------
// 滝のリズムバー（タイミングを取る位置）
//--------------

public class TakiRhythmBar : SpriteObject {
	
	//--------------
	// 定数
	//--------------
	
	private const float BAR_Y = -140.0f;		// ジャストタイミングのY値
	
	private Vector3 BAR_SIZE = new Vector3(1136.0f, 16.0f, 1.0f);		// バーの大きさ
	private Vector3 TARGET_SIZE = new Vector3(160.0f, 160.0f, 1.0f);	// ターゲットの大きさ
	
	//--------------
	// 関数
	//--------------
	
	//----------------------
	// リズムバーを作成する
	//----------------------
	public void appRhythmBar(GameObject parent) {
		
		// 列の位置はリズムマネージャーから
		TakiRhythmManager manager = parent.GetComponent<TakiRhythmManager>();
		
		// バー
		GameObject bar = new GameObject();
		UISprite barSprite = createObjectSprite(bar, "RhythmBar", "st02_bar", 8);
		bar.transform.parent = parent.transform;
		bar.transform.localPosition = new Vector3(0.0f, BAR_Y, 0.0f);
		bar.transform.localScale = BAR_SIZE;
		// Alpha is zeroed first because TweenAlpha.Begin tweens from the current alpha up to 1.
		barSprite.alpha = 0.0f;
		TweenAlpha.Begin(bar, 0.5f, 1.0f);
		
		// ターゲット
		for(int i=0;i<manager.PointNum;i++) {
			GameObject target = new GameObject();
			UISprite targetSprite = createObjectSprite(target, "Target" + (i + 1), "st02_target", 9);
			target.transform.parent = parent.transform;
			// With the manager's two lanes, the targets sit at x -320 and 320 on the bar's y.
			target.transform.localPosition = new Vector3(manager.PointX[i], BAR_Y, 0.0f);
			target.transform.localScale = TARGET_SIZE;
			targetSprite.alpha = 0.0f;
			TweenAlpha.Begin(target, 0.5f, 1.0f);
		}
	}
}
