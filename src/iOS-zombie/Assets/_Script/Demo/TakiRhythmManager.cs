/*
 * Holds the lane layout (count and x positions) and spawns notes above the screen in a chosen
 * lane, each pulsing in size. A running counter gives every note a distinct name.
 */
using UnityEngine;

//--------------
// 滝のリズム管理
//--------------

public class TakiRhythmManager : SpriteObject {
	
	//--------------
	// 定数
	//--------------
	
	private const int POINT_NUM = 2;						// リズムが流れる列の数
	private const float APP_Y = 400.0f;						// リズムの出現Y値（画面の上の外）
	
	/// <summary>
	/// PointX hands out this same array, so a caller that writes to it changes the lanes. pointNo
	/// must be 0 or 1.
	/// </summary>
	private float[] POINT_X = new float[]{-320.0f, 320.0f};	// 列のX値
	private Vector3 RHYTHM_SIZE = new Vector3(128.0f, 128.0f, 1.0f);	// リズムの大きさ
	
	//--------------
	// 変数
	//--------------
	
	private int m_rhythmCnt;		// 出したリズムの数
	
	//--------------
	// 関数
	//--------------
	
	//----------------------
	// リズムを作成する
	//----------------------
	public GameObject appRhythmObject(GameObject parent, int pointNo) {
		
		GameObject obj = new GameObject();
		// Names run Rhythm0, Rhythm1 and so on, in spawn order.
		createObjectSprite(obj, "Rhythm" + m_rhythmCnt, "st02_dew_00", 10);
		obj.transform.parent = parent.transform;
		obj.transform.localPosition = new Vector3(POINT_X[pointNo], APP_Y, 0.0f);
		obj.transform.localScale = RHYTHM_SIZE;
		
		// 流れている間は脈打つ（回収時にこのスケールで拡大させる）
		TweenScale tScale = TweenScale.Begin(obj, 0.3f, RHYTHM_SIZE * 1.2f);
		tScale.style = UITweener.Style.PingPong;
		
		m_rhythmCnt++;
		
		// Nothing here moves the note; it stays at APP_Y until the caller moves it.
		return obj;
	}
	
	//--------------
	// プロパティ
	//--------------
	
	public int PointNum {
		get { return POINT_NUM; }
	}
	
	public float[] PointX {
		get { return POINT_X; }
	}
}
