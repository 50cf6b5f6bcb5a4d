/*
 * Shows three plates, each with an arrow pointing in a random one of eight directions, which must
 * be broken from the highest index down. appPlate puts the plates under one parent, scales them in
 * and starts the next arrow blinking. attackPlate and destroyAll break plates through breakPlate.
 * m_plateCnt is shared by all methods: it counts the standing plates, and m_plateCnt-1 is the next
 * plate for attackPlate, blinkArrow and NextAngle. appPlate must run before the other members,
 * because they read the arrays it fills.
 */
using UnityEngine;

public class BuildPlate : SpriteObject {

	// 定数定義 //

	private const int PLATE_NUM = 3;
	private const int ANGLE_NUM = 8;

	private const float PLATE_X = 261f;
	private const float PLATE_Y = -40f;

	private const float APP_TIME = 0.2f;
	private const float APP_DELAY = 0.5f;
	private const float BREAK_TIME = 0.2f;

	private Vector3 PLATE_SIZE	= new Vector3(160f, 160f, 1f);
	private Vector3 ARROW_SIZE	= new Vector3(120f, 120f, 1f);

	// 変数宣言 //

	private GameObject m_plateParent;

	private GameObject[] m_plateObjects = new GameObject[PLATE_NUM];

	private int[] m_plateAngle = new int[PLATE_NUM];

	// 残りのプレート数（大きい番号から壊す）
	private int m_plateCnt;

	// 関数定義 //

	/// <summary>
	/// プレート表示関数
	/// </summary>
	/// <param name="startFlg">開始時はすぐ表示、それ以外は建物が下がるのを待つ</param>
	public void appPlate(bool startFlg) {

		// プレートの親オブジェクト
		if (this.m_plateParent == null) {
			this.m_plateParent = new GameObject("PlateParent");
			this.m_plateParent.transform.parent = this.gameObject.transform;
			this.m_plateParent.transform.localPosition = Vector3.zero;
			this.m_plateParent.transform.localScale = Vector3.one;
		}

		for (int i = 0; i < PLATE_NUM; i++) {

			// 矢印の向きをランダムで決める
			this.m_plateAngle[i] = Random.Range(0, ANGLE_NUM);

			GameObject plate = new GameObject("Plate" + i);
			plate.transform.parent = this.m_plateParent.transform;
			// Plates go from right to left. Index 0 is at x=261, 1 at x=0 and 2 at x=-261, so the
			// first plate broken is the leftmost.
			plate.transform.localPosition = new Vector3(PLATE_X - (PLATE_X * i), PLATE_Y, 0f);
			plate.transform.localScale = Vector3.zero;

			// プレート
			GameObject board = new GameObject();
			this.createObjectSprite(board, "Board", "ch01_plate", 6);
			board.transform.parent = plate.transform;
			board.transform.localPosition = Vector3.zero;
			board.transform.localScale = this.PLATE_SIZE;

			// 矢印
			GameObject arrow = new GameObject();
			this.createObjectSprite(arrow, "Arrow", "ch01_arrow", 7);
			arrow.transform.parent = plate.transform;
			arrow.transform.localPosition = Vector3.zero;
			arrow.transform.localScale = this.ARROW_SIZE;
			// Rotates by the direction index times 45 degrees, so index 3 gives 135 degrees.
			// attackPlate compares the raw index, not degrees.
			arrow.transform.localRotation = Quaternion.Euler(0f, 0f, this.m_plateAngle[i] * 45f);

			// 出現
			TweenScale tws = TweenScale.Begin(plate, APP_TIME, Vector3.one);
			tws.delay = (startFlg? 0f: APP_DELAY);
			tws.method = UITweener.Method.EaseOut;

			this.m_plateObjects[i] = plate;
		}

		this.m_plateCnt = PLATE_NUM;
		this.blinkArrow();
	}

	/// <summary>
	/// プレート攻撃処理
	/// </summary>
	/// <returns>壊したプレートの番号（0で全部破壊）、向きが違えば-1</returns>
	public int attackPlate(int angle) {

		// Checking the count first keeps the array index from becoming -1 once every plate is
		// broken. An angle that differs from the top remaining plate breaks nothing.
		if (this.m_plateCnt == 0 || this.m_plateAngle[this.m_plateCnt - 1] != angle) {
			return -1;
		}

		this.m_plateCnt--;
		this.breakPlate(this.m_plateCnt);

		// After the last plate the count is 0, and blinkArrow would index -1, so it is skipped.
		if (this.m_plateCnt > 0) {
			this.blinkArrow();
		}

		// The broken index equals the number of plates left, so successive hits return 2, then 1,
		// then 0.
		return this.m_plateCnt;
	}

	/// <summary>
	/// 残りのプレートを全て破壊
	/// </summary>
	/// <returns>壊したプレートの数</returns>
	public int destroyAll() {

		int breakNum = this.m_plateCnt;

		// Indices 0 to m_plateCnt-1 are exactly the plates still standing, because attackPlate
		// always removes from the top.
		for (int i = 0; i < breakNum; i++) {
			this.breakPlate(i);
		}
		this.m_plateCnt = 0;

		return breakNum;
	}

	/// <summary>
	/// 次に壊すプレートの矢印を点滅
	/// </summary>
	private void blinkArrow() {

		GameObject arrow = this.m_plateObjects[this.m_plateCnt - 1].transform.FindChild("Arrow").gameObject;
		TweenAlpha twa = TweenAlpha.Begin(arrow, 0.2f, 0.3f);
		twa.style = UITweener.Style.PingPong;
	}

	/// <summary>
	/// プレートが弾けて消える
	/// </summary>
	private void breakPlate(int no) {

		GameObject plate = this.m_plateObjects[no];

		TweenScale tws = TweenScale.Begin(plate, BREAK_TIME, new Vector3(1.5f, 1.5f, 1f));
		tws.delay = 0f;

		foreach (UISprite spr in plate.GetComponentsInChildren<UISprite>()) {
			TweenAlpha twa = TweenAlpha.Begin(spr.gameObject, BREAK_TIME, 0f);
			twa.style = UITweener.Style.Once;
		}

		GameObject.Destroy(plate, BREAK_TIME);
	}

	/// <summary>
	/// 次に壊すプレートの矢印の向き
	/// </summary>
	public int NextAngle {
		// Valid only while m_plateCnt > 0. At 0 the index is -1 and the array access throws.
		get { return this.m_plateAngle[this.m_plateCnt - 1]; }
	}
}
