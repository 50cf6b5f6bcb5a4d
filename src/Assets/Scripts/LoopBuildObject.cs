using UnityEngine;

public class LoopBuildObject : BuildObject {

	// 変数宣言 //

	private int m_stories;

	private int m_appCnt;

	// 関数定義 //

	/// <summary>
	/// ステージ初期化関数（建物は appOneBuilding で一段ずつ積む）
	/// </summary>
	/// <param name="stories">ステージの数</param>
	public void initBuilding(int stories, bool training) {

		this.m_stories = stories;
		this.m_appCnt = 0;

		// 親オブジェクトとリストだけ用意（-1 で建物は積まない）
		this.appBuilding(-1, training);
	}

	/// <summary>
	/// 建物を一段上に積む
	/// </summary>
	public void appOneBuilding() {

		this.m_appCnt++;

		// 最後の一段は屋上
		this.appOneBuilding(this.m_buildList.Count, (this.m_appCnt == this.m_stories));
	}

	/// <summary>
	/// 建物のヒビを元に戻す処理
	/// </summary>
	public void backCrack() {

		foreach (GameObject gObj in this.m_buildList) {
			TweenScale[] twScale = gObj.GetComponentsInChildren<TweenScale>();

			foreach (TweenScale ts in twScale) {
				ts.enabled = false;
				ts.Reset();
				ts.transform.localScale = Vector3.zero;
			}
		}
	}

	/// <summary>
	/// 建物が下がる処理
	/// </summary>
	/// <param name="quickFlg">ミスの時：床は減らさず、ヒビを戻して建物をぶらつかせる（次に床を壊すまで）</param>
	public bool goDownBuilding(bool quickFlg) {

		if (quickFlg) {
			this.backCrack();
			this.quakeBuilding();
			return false;
		}

		return this.goDownBuilding();
	}

	/// <summary>
	/// 残りの段数
	/// </summary>
	public int BuildNum {
		get { return this.m_buildList.Count; }
	}
}
