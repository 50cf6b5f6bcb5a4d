/*
 * Shows a short-lived pair of swipe hint arrows, one on each side. Each arrow slides outward in a
 * loop while blinking, and is destroyed after SHOW_TIME.
 */
using UnityEngine;

//-----------------------------------------------------
// スワイプの案内（左右の矢印）
//-----------------------------------------------------
public class OkeSwipeObject : SpriteObject
{
	//--- private ------------------------------

	/// <summary>
	/// 矢印の数（右・左）
	/// </summary>
	private const int ARROW_NUM = 2;

	/// <summary>
	/// 矢印の位置
	/// </summary>
	private const float ARROW_X = 180f;
	private const float ARROW_Y = -60f;

	/// <summary>
	/// 矢印の流れる距離
	/// </summary>
	private const float MOVE_X = 120f;

	/// <summary>
	/// 表示している時間
	/// </summary>
	private const float SHOW_TIME = 1.5f;

	/// <summary>
	/// 矢印の大きさ
	/// </summary>
	private Vector3 ARROW_SIZE = new Vector3( 128f, 128f, 1f );

	//--- method -------------------------------

	/// <summary>
	/// 案内を出す（しばらくしたら消える）
	/// </summary>
	public void appSwipeObject()
	{
		for( int i = 0; i < ARROW_NUM; i++ ){
			// i = 0 gives the right-hand arrow (x = +180). i = 1 gives the left-hand arrow (x =
			// -180).
			float dir = ( i == 0 )? 1f: -1f;

			GameObject obj = new GameObject();
			UISprite spr = createObjectSprite( obj, "SwipeArrow" + (i+1), "st06_arrow" );
			spr.alpha = 0f;

			obj.transform.parent = gameObject.transform;
			obj.transform.localPosition = new Vector3( ARROW_X * dir, ARROW_Y, 0f );
			obj.transform.localScale = ARROW_SIZE;
			// The second arrow is turned 180 degrees so that both arrows point away from the
			// centre.
			obj.transform.localRotation = Quaternion.Euler( 0f, 0f, 180f * i );

			// 外へ流れながら点滅
			TweenPosition tweenPos = TweenPosition.Begin( obj, 0.5f, new Vector3( (ARROW_X + MOVE_X) * dir, ARROW_Y, 0f ) );
			tweenPos.style = UITweener.Style.Loop;
			TweenAlpha tweenAlp = TweenAlpha.Begin( obj, 0.25f, 1f );
			tweenAlp.style = UITweener.Style.PingPong;

			// Both arrows are destroyed after 1.5 s no matter what state their looping tweens are
			// in.
			Destroy( obj, SHOW_TIME );
		}
	}
}
