/*
 * Builds and lowers a stack of floor sprites under one BuildParent object. appBuilding creates
 * stories + 1 floors, 240 units apart, each with hidden crack sprites and a disabled tween that
 * drops it by one floor. appCrack grows the next unused crack on the two lowest floors.
 * goDownBuilding starts every drop tween plus a shake. When the bottom floor's tween ends,
 * destroyBottom removes that floor, re-lays the rest from the base and re-arms their tweens. In
 * training, each removal adds a floor on top, so the count stays the same.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildObject : SpriteObject {

	// 定数定義 //

	private const float BUILD_X					= 0f;
	private const float BUILD_Y					= -40f;

	private const int BREAK_NUM	= 3;

	private Vector3 BUILD_SIZE	= new Vector3(924f, 240f,	1f);
	private Vector3 BREAK_SIZE	= new Vector3(261f, 264f,	1f);

	// 変数宣言 //

	protected List<GameObject> m_buildList;
	
	private GameObject m_buildParent;

	private bool m_quakeFlg;

	private bool m_trainingFlg;

	// 関数定義 //

	/// <summary>
	/// ステージ設置関数
	/// </summary>
	/// <param name="stories">ステージの数</param>
	public void appBuilding(int stories, bool training) {

		this.m_trainingFlg = training;

		// 建物の親オブジェクト
		this.m_buildParent					= new GameObject("BuildParent");
		this.m_buildParent.transform.parent = this.gameObject.transform;
		this.m_buildParent.transform.localPosition = Vector3.zero;
		this.m_buildParent.transform.localRotation = Quaternion.Euler(Vector3.zero);
		this.m_buildParent.transform.localScale = Vector3.one;

		this.m_buildList = new List<GameObject>();

		// The extra floor at i == stories is the top. Outside training, it gets the top sprite and
		// no cracks.
		for (int i = 0; i < stories + 1; i++) {

			this.appOneBuilding(i, (i == stories));
		}

	}

	protected void appOneBuilding(int i, bool lastFlg) {

		// １段目建物の表示座標設定
		GameObject build	= new GameObject("Build_" + ("" + i).PadLeft(2,'0'));
		build.transform.parent	= this.m_buildParent.transform;
		// Floor i sits at y = -40 + 240 * i; for example, floor 2 is at 440.
		build.transform.localPosition	= new Vector3(BUILD_X, BUILD_Y + (BUILD_SIZE.y * i), 0f);
		build.transform.localScale		= Vector3.one;
		
		// 大きい建物表示
		GameObject mainObj			= new GameObject();
		
		string bName = ((lastFlg && !this.m_trainingFlg)? "ch01_build_t": "ch01_build");
		this.createObjectSprite(mainObj, "Build_M", bName, 2);
		mainObj.transform.parent	= build.transform;
		mainObj.transform.localPosition	= Vector3.zero;
		mainObj.transform.localScale	= BUILD_SIZE;
		
		// 破壊跡生成
		if (!lastFlg || this.m_trainingFlg) {
			
			Vector3[] crackPos = {
				new Vector3(0f, 0f, 0f),
				new Vector3(+BREAK_SIZE.x, 0f, 0f),
				new Vector3(-BREAK_SIZE.x, 0f, 0f)
			};
			
			// 破壊跡表示
			for (int brk = 0; brk < BREAK_NUM; brk++) {
				GameObject crackObj					= new GameObject();
				this.createObjectSprite(crackObj, "Break_M", "ch01_break", 3);
				crackObj.transform.parent			= build.transform;
				crackObj.transform.localPosition	= crackPos[brk];
				// Cracks start at zero scale, and appCrack uses that zero to spot unused ones.
				// Begin records zero as the start and BREAK_SIZE as the end, then the tween stays
				// off.
				crackObj.transform.localScale		= Vector3.zero;
				
				TweenScale tws = TweenScale.Begin(crackObj, 0.1f, this.BREAK_SIZE);
				tws.enabled = false;
				
			}
			
		}

		//下への移動を先に用意しておく
		TweenPosition tp	= TweenPosition.Begin(build, 0.5f, new Vector3(BUILD_X, BUILD_Y + (BUILD_SIZE.y * i) - BUILD_SIZE.y, 0f));
		// Prepared disabled, so goDownBuilding only has to reset and enable it to drop the floor
		// 240 units in 0.5 s.
		tp.enabled			= false;
		tp.method			= UITweener.Method.EaseOut;
		
		this.m_buildList.Add(build);
	}

	/// <summary>
	/// 建物の画面揺れ処理
	/// </summary>
	protected void quakeBuilding() {
		
		this.m_buildParent.transform.localPosition = new Vector3(-8f, 0f, 0f);
		// Shakes the whole stack between -8 and +8 every 0.01 s until stopBuilding removes this
		// tween.
		TweenPosition tp	= TweenPosition.Begin(this.m_buildParent, 0.01f, new Vector3(8f, 0f, 0f));
		tp.style= UITweener.Style.PingPong;
		
	}

	/// <summary>
	/// 停止処理
	/// </summary>
	private void stopBuilding() {
		
		this.m_buildParent.transform.localPosition = Vector3.zero;
		// This tween sits on the parent, so removing it leaves each floor's own drop tween in
		// place.
		Destroy(this.m_buildParent.GetComponent<TweenPosition>());
		
	}

	/// <summary>
	/// 建物にヒビ発生処理
	/// </summary>
	public void appCrack() {

		bool appFlg = false;

		// 新規ヒビ検索（２段分）
		for (int i = 0; i < 2; i++) {

			// Only the two lowest floors are searched, lowest first. The loop stops after one
			// crack starts; if none are left, nothing happens.
			if (this.m_buildList.Count > i) {
				TweenScale[] twScale = this.m_buildList[i].GetComponentsInChildren<TweenScale>();

				foreach (TweenScale ts in twScale) {
					// A zero scale means this crack has never been started.
					if (ts.scale == Vector3.zero) {

						ts.enabled = true;
						appFlg = true;
						break;
					}
				}
			}

			if (appFlg) {
				break;
			}

		}

	}

	/// <summary>
	/// 建物が下がる処理
	/// </summary>
	public bool goDownBuilding() {

		// ぶら付き中に下りる時は一段分下げて高さは普通に
		if (this.m_quakeFlg) {
			// If the previous drop's removal has not happened yet, it is finished now so the new
			// drop starts from tidy positions.
			this.destroyBottom();
		}
		bool frontFlg = true;

		List<TweenPosition> twpList = new List<TweenPosition>();

		// 移動完了次第、最下段破壊
		foreach (GameObject gObj in this.m_buildList) {
			TweenPosition tp	= gObj.GetComponent<TweenPosition>();
			twpList.Add(tp);
		}

		// 下への移動開始
		foreach (TweenPosition twp in twpList) {

			twp.Reset();
			twp.enabled = true;

			if (frontFlg) {
				// Only the bottom floor's tween reports back. When it finishes, destroyBottom runs
				// on this object, which is the parent set in appBuilding.
				twp.eventReceiver = this.m_buildParent.transform.parent.gameObject;
				twp.callWhenFinished = "destroyBottom";
				frontFlg = false;
			}
		}

		this.quakeBuilding();
		// The return value compares Count before this drop's removal: it is true when exactly one
		// floor is still listed.
		this.m_quakeFlg =true;

		// 次がラストかどうか
		return (this.m_buildList.Count == 1);

	}
	
	/// <summary>
	/// 最下段から破壊
	/// </summary>
	protected void destroyBottom() {

		// 最下段があれば破壊
		if (m_buildList.Count > 0) {
			// An empty list skips removal, but the re-lay below still runs.
			GameObject.Destroy(this.m_buildList[0]);
			this.m_buildList.RemoveAt(0);

			if (this.m_trainingFlg) {
				// Training adds a floor at the top index, so the count stays the same.
				this.appOneBuilding(this.m_buildList.Count, false);
			}
		}
		
		// 一段下げ位置修正
		float height = BUILD_Y;
		foreach (GameObject gObj in this.m_buildList) {
			gObj.transform.localPosition = new Vector3(BUILD_X, height, 0f);
			
			// 初期位置をあらかじめ用意
			TweenPosition tp	= gObj.GetComponent<TweenPosition>();
			tp.enabled = false;
			// Resetting from and to makes the next goDownBuilding drop each floor exactly 240
			// units from its new slot. For example, floors at -40 and 200 drop to -280 and -40.
			tp.from = gObj.transform.localPosition;
			tp.to = gObj.transform.localPosition - new Vector3(0f, BUILD_SIZE.y, 0f);
			height += BUILD_SIZE.y;
		}

		// Stopping the shake and clearing m_quakeFlg tell goDownBuilding that no removal is
		// pending.
		this.stopBuilding();
		this.m_quakeFlg = false;
	}
}
