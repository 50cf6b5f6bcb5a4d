using UnityEngine;
using System.Collections.Generic;

//-----------------------------------------------------
// 積み上げた桶（ダルマ落とし）
//-----------------------------------------------------
public class OkeObject : SpriteObject
{
	//--- private ------------------------------

	/// <summary>
	/// 表示しておく桶の数
	/// </summary>
	private const int VIEW_NUM = 5;

	/// <summary>
	/// 飛ばす向きの種類（0:右 1:左）
	/// </summary>
	private const int TYPE_NUM = 2;

	/// <summary>
	/// 一番下の桶の位置（箱の上）
	/// </summary>
	private const float OKE_X = 60f;
	private const float OKE_Y = -22f;

	/// <summary>
	/// 桶の大きさ
	/// </summary>
	private const float OKE_W = 200f;
	private const float OKE_H = 90f;

	/// <summary>
	/// 飛んでいく距離
	/// </summary>
	private const float BLOW_X = 800f;

	/// <summary>
	/// 飛んでいく時間
	/// </summary>
	private const float BLOW_TIME = 0.3f;

	/// <summary>
	/// 一段下がる時間
	/// </summary>
	private const float DOWN_TIME = 0.1f;

	/// <summary>
	/// 桶の親
	/// </summary>
	private GameObject m_okeParent;

	/// <summary>
	/// 表示中の桶（下から）
	/// </summary>
	private List<GameObject> m_okeList = new List<GameObject>();

	/// <summary>
	/// 表示中の桶の飛ばす向き（下から）
	/// </summary>
	private List<int> m_typeList = new List<int>();

	/// <summary>
	/// 残りの桶の数
	/// </summary>
	private int m_okeNum;

	/// <summary>
	/// 作った桶の数
	/// </summary>
	private int m_appCnt;

	//--- method -------------------------------

	/// <summary>
	/// 桶を積む
	/// </summary>
	public void appOke( int okeNum )
	{
		m_okeParent = new GameObject( "Okes" );
		m_okeParent.transform.parent = gameObject.transform;
		m_okeParent.transform.localPosition = Vector3.zero;
		m_okeParent.transform.localScale = Vector3.one;

		m_okeNum = okeNum;
		while( m_okeList.Count < VIEW_NUM && m_okeList.Count < m_okeNum ){
			appOneOke();
		}
	}

	/// <summary>
	/// 一番下の桶を飛ばす
	/// </summary>
	public void blowOke()
	{
		GameObject oke = m_okeList[0];
		float dir = ( m_typeList[0] == 0 )? 1f: -1f;
		m_okeList.RemoveAt( 0 );
		m_typeList.RemoveAt( 0 );
		m_okeNum--;

		// 横に回りながら飛んでいく
		TweenPosition.Begin( oke, BLOW_TIME, oke.transform.localPosition + new Vector3( BLOW_X * dir, 0f, 0f ) );
		TweenRotation.Begin( oke, BLOW_TIME, Quaternion.Euler( 0f, 0f, -90f * dir ) );
		Destroy( oke, BLOW_TIME );

		// 上の桶を一段下げる
		for( int i = 0; i < m_okeList.Count; i++ ){
			TweenPosition tweenPos = TweenPosition.Begin( m_okeList[i], DOWN_TIME, okePosition( i ) );
			tweenPos.method = UITweener.Method.BounceIn;
		}

		// 上に補充
		if( m_okeList.Count < m_okeNum ){
			appOneOke();
		}
	}

	/// <summary>
	/// 一番上に桶を一つ足す
	/// </summary>
	private void appOneOke()
	{
		int type = Random.Range( 0, TYPE_NUM );

		GameObject oke = new GameObject();
		createObjectSprite( oke, "Oke" + (m_appCnt+1), "st06_oke_0" + (type+1), 10 );
		oke.transform.parent = m_okeParent.transform;
		oke.transform.localScale = new Vector3( OKE_W, OKE_H, 1f );

		// 上から落ちてくる
		Vector3 pos = okePosition( m_okeList.Count );
		oke.transform.localPosition = pos + new Vector3( 0f, 400f, 0f );
		TweenPosition tweenPos = TweenPosition.Begin( oke, 0.2f, pos );
		tweenPos.method = UITweener.Method.BounceIn;

		m_okeList.Add( oke );
		m_typeList.Add( type );
		m_appCnt++;
	}

	/// <summary>
	/// 下から no 段目の桶の位置
	/// </summary>
	private Vector3 okePosition( int no )
	{
		return new Vector3( OKE_X, OKE_Y + OKE_H * no, 0f );
	}

	/// <summary>
	/// 一番下の桶を飛ばす向き
	/// </summary>
	public int BlowType {
		get { return m_typeList[0]; }
	}

	/// <summary>
	/// 全部飛ばしたか
	/// </summary>
	public bool AllBlow {
		get { return m_okeNum == 0; }
	}
}
