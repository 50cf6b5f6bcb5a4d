/*
 * Moves a finger sprite that shows input during a demo. appFinger creates the sprite once and must
 * run before the other calls, which all use m_fingerObject. Each appFinger call stops any running
 * move, resets the scale and fades the finger in at the given point. moveFinger, tapFinger and
 * swipeFinger then tween its position, scale and alpha.
 */
using UnityEngine;

//-----------------------------------------------------
// デモで操作を見せる指
//-----------------------------------------------------
public class FingerObject : SpriteObject
{
	private const int FINGER_DEPTH = 5000;		//一番手前に出す
	private const float APP_TIME = 0.2f;		//出てくる時間
	private const float MOVE_TIME = 0.15f;		//移動にかかる時間
	private const float TAP_TIME = 0.1f;		//タップで縮んで戻る時間
	private const float TAP_SCALE = 0.8f;		//タップで縮む大きさ
	private const float SWIPE_TIME = 0.2f;		//スワイプにかかる時間
	private const float SWIPE_LENGTH = 200f;	//スワイプする長さ

	private Vector3 FINGER_SIZE = new Vector3( 128f, 128f, 1f );

	private GameObject m_fingerObject;


	//指を出す
	public void appFinger( Vector3 pos )
	{
		if ( m_fingerObject == null )
		{
			m_fingerObject = new GameObject();
			createObjectSprite( m_fingerObject, "Finger", "ob_finger", FINGER_DEPTH );
			m_fingerObject.transform.parent = gameObject.transform;
		}

		//動いている途中なら止める
		TweenPosition tp = m_fingerObject.GetComponent<TweenPosition>();
		// A move tween still running would otherwise pull the finger away from the new position.
		if ( tp != null ) tp.enabled = false;

		m_fingerObject.transform.localPosition = pos;
		m_fingerObject.transform.localScale = FINGER_SIZE;

		//透明から出てくる
		m_fingerObject.GetComponent<UISprite>().alpha = 0f;
		TweenAlpha.Begin( m_fingerObject, APP_TIME, 1f );
	}


	//指を動かす
	public void moveFinger( Vector3 pos )
	{
		TweenPosition.Begin( m_fingerObject, MOVE_TIME, pos );
	}


	//指でタップ
	public void tapFinger()
	{
		// Snaps to 80% size and tweens back to full size over 0.1 s, which looks like a press.
		m_fingerObject.transform.localScale = FINGER_SIZE * TAP_SCALE;
		TweenScale.Begin( m_fingerObject, TAP_TIME, FINGER_SIZE );
	}


	//指でスワイプ（方向は45度ずつ 0:右 2:上 4:左 6:下）
	public void swipeFinger( int direction )
	{
		// Counts 45 degree steps counterclockwise from the right. Direction 2 gives 90 degrees and
		// the vector (0, 1), an upward swipe.
		float rad = direction * 45f * Mathf.Deg2Rad;
		Vector3 dirVec = new Vector3( Mathf.Cos( rad ), Mathf.Sin( rad ), 0f );
		Vector3 pos = m_fingerObject.transform.localPosition;

		//今の位置を中心に流して消える
		m_fingerObject.transform.localPosition = pos - dirVec * SWIPE_LENGTH / 2f;
		TweenPosition.Begin( m_fingerObject, SWIPE_TIME, pos + dirVec * SWIPE_LENGTH / 2f );
		TweenAlpha.Begin( m_fingerObject, SWIPE_TIME, 0f );
	}


	public Vector3 FingerPosition
	{
		get { return m_fingerObject.transform.localPosition; }
	}
}
