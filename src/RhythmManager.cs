/*
 * Moves rhythm markers from x = 60 toward the judge line at x = 460 and grades touches against
 * them. appRhythmObject adds markers in order. updateRhythmData moves them each frame and reports
 * missed markers. checkRhythm grades a tap, and finisherRhythm clears the remaining markers one
 * per call. A marker leaves the list when it is passed, touched or auto-cleared, and then fades
 * and is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

//	ランのリズム（流れてくるマーク）を管理するクラス
//	マークは左から判定ラインへ流れ、判定ライン上でタッチすると成功
public class RhythmManager : SpriteObject {

	#region 定数
	private const float START_X = 60.0f;			// リズムの出現位置
	private const float JUDGE_X = 460.0f;			// 判定ラインの位置
	private const float RHYTHM_Y = -180.0f;			// リズムの高さ（リズムバーと同じ）
	private const float PERFECT_RANGE = 20.0f;		// Perfect判定の幅（判定ラインからの距離）
	private const float GOOD_RANGE = 45.0f;			// Good判定の幅、これを過ぎたら見逃し
	private const float BANISH_X = 260.0f;			// 消えるリズムが消え始める位置
	private const float FADE_TIME = 0.2f;
	private const float BANISH_TIME = 0.3f;

	//	リズムの種類（0:通常 タッチする）
	private const int TYPE_MISS = 1;				// ミス：タッチすると失敗、見送れば何もない
	private const int TYPE_BANISH = 2;				// 消える：途中で見えなくなる、タッチする

	private Vector3 RHYTHM_SIZE = new Vector3(80.0f, 80.0f, 1.0f);
	#endregion

	private class RhythmData
	{
		public GameObject rhythmObject;		//!<リズムのオブジェクト
		public int rhythmType;				//!<リズムの種類

		public RhythmData(GameObject rhythmObj, int type){
			rhythmObject = rhythmObj;
			rhythmType = type;
		}
	}

	/// <summary>
	/// Markers stay in this list only until they are judged. Removing them before their delayed
	/// Destroy means no destroyed object is visited again.
	/// </summary>
	private List<RhythmData> m_rhythmList = new List<RhythmData>();	//!<判定前のリズム（出た順）
	private GameObject m_rhythmParent;

	private float m_speedLevel = 200.0f;		// リズムの速さ（1秒の移動量）
	private int m_successType;					// 最後の判定 0:Perfect 1:Good
	private int m_autoSuccessNum;				// フィニッシャーで自動成功した数

	private void Awake () {
		m_rhythmParent = new GameObject("RhythmParent");
		m_rhythmParent.transform.parent = gameObject.transform;
		m_rhythmParent.transform.localPosition = Vector3.zero;
		m_rhythmParent.transform.localScale = Vector3.one;
	}

	#region リズムの生成
	public void appRhythmObject(int type) {
		GameObject rhythmObject = new GameObject();
		UISprite rhythmSprite = createObjectSprite(rhythmObject, "Rhythm", "st01_rhythm_0" + (type + 1));
		rhythmSprite.alpha = 0.0f;

		rhythmObject.transform.parent = m_rhythmParent.transform;
		rhythmObject.transform.localPosition = new Vector3(START_X, RHYTHM_Y, 0.0f);
		rhythmObject.transform.localScale = RHYTHM_SIZE;

		TweenAlpha.Begin(rhythmObject, FADE_TIME, 1.0f);

		m_rhythmList.Add(new RhythmData(rhythmObject, type));
	}
	#endregion

	#region リズムの更新
	//	リズムを流す。タッチされずに判定ラインを過ぎたリズムがあればtrueを返す
	public bool updateRhythmData() {
		// At the default 200 per second, a marker takes 2 s to travel from 60 to 460.
		float moveVal = Time.deltaTime * m_speedLevel;
		bool missFlg = false;

		m_rhythmList.RemoveAll((RhythmData data) => {
			Vector3 pos = data.rhythmObject.transform.localPosition;
			pos.x += moveVal;
			data.rhythmObject.transform.localPosition = pos;

			//	消えるリズムは途中で見えなくする
			if (data.rhythmType == TYPE_BANISH && pos.x >= BANISH_X && (pos.x - moveVal) < BANISH_X) {
				TweenAlpha.Begin(data.rhythmObject, BANISH_TIME, 0.0f);
			}

			//	判定ラインを過ぎた
			if (pos.x > JUDGE_X + GOOD_RANGE) {
				if (data.rhythmType != TYPE_MISS) {
					missFlg = true;
				}
				fadeRhythm(data.rhythmObject);
				return true;
			}
			return false;
		});

		return missFlg;
	}
	#endregion

	#region 判定
	//	タッチした時の判定。成功したリズムを返す、失敗ならnull
	public GameObject checkRhythm() {
		RhythmData target = null;
		// The search starts with GOOD_RANGE, so only markers within 45 of the line qualify.
		// Because the comparison is <=, a later marker wins an exact tie.
		float targetDiff = GOOD_RANGE;

		foreach (RhythmData data in m_rhythmList) {
			float diff = Mathf.Abs(data.rhythmObject.transform.localPosition.x - JUDGE_X);
			// With the line at 460, a marker at 472 (diff 12) is picked, while one at 410 (diff
			// 50) is ignored.
			if (diff <= targetDiff) {
				targetDiff = diff;
				target = data;
			}
		}

		//	判定ラインの近くにリズムがない
		if (target == null) {
			return null;
		}

		// The picked marker is removed even when it is a miss type, so touching it consumes it.
		// That case also returns null, the same result as finding no marker.
		m_rhythmList.Remove(target);

		//	ミスのリズムをタッチした
		if (target.rhythmType == TYPE_MISS) {
			fadeRhythm(target.rhythmObject);
			return null;
		}

		// A diff of 20 or less is Perfect (0), and anything up to 45 is Good (1). For example, 472
		// gives Perfect and 490 gives Good.
		m_successType = (targetDiff <= PERFECT_RANGE) ? 0 : 1;
		successRhythm(target.rhythmObject);

		return target.rhythmObject;
	}

	//	フィニッシャーで残っているリズムを1つずつ成功させる。無くなったらnull
	public GameObject finisherRhythm() {
		// Markers are taken oldest first. Miss-type markers are faded and skipped inside the loop,
		// so each call returns at most one success, and null once the list is empty.
		while (m_rhythmList.Count > 0) {
			RhythmData data = m_rhythmList[0];
			m_rhythmList.RemoveAt(0);

			// Auto successes are always graded Perfect and are counted in m_autoSuccessNum.
			if (data.rhythmType != TYPE_MISS) {
				++m_autoSuccessNum;
				m_successType = 0;
				successRhythm(data.rhythmObject);
				return data.rhythmObject;
			}

			//	ミスのリズムは消すだけ
			fadeRhythm(data.rhythmObject);
		}
		return null;
	}
	#endregion

	#region 演出
	private void successRhythm(GameObject rhythmObject) {
		TweenScale.Begin(rhythmObject, FADE_TIME, RHYTHM_SIZE * 1.5f);
		TweenAlpha.Begin(rhythmObject, FADE_TIME, 0.0f);
		Destroy(rhythmObject, FADE_TIME);
	}

	/// <summary>
	/// Missed or rejected markers shrink to half size while fading. Successful ones grow to 1.5×.
	/// In both cases the object is destroyed after FADE_TIME.
	/// </summary>
	private void fadeRhythm(GameObject rhythmObject) {
		TweenScale.Begin(rhythmObject, FADE_TIME, RHYTHM_SIZE * 0.5f);
		TweenAlpha.Begin(rhythmObject, FADE_TIME, 0.0f);
		Destroy(rhythmObject, FADE_TIME);
	}
	#endregion

	public float SpeedLevel {
		set { m_speedLevel = value; }
		get { return m_speedLevel; }
	}

	public int SuccessType {
		get { return m_successType; }
	}

	public int AutoSuccecssNum {
		get { return m_autoSuccessNum; }
	}
}
