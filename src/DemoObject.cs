/*
 * Adds the demo sprite near the top of its parent and keeps it blinking by ping-ponging its alpha.
 */
using UnityEngine;

//-----------------------------------------------------
// デモ中の表示
//-----------------------------------------------------
public class DemoObject : SpriteObject
{
	private const int DEMO_DEPTH = 4000;
	private const float BLINK_TIME = 0.5f;		//点滅の間隔

	private Vector3 DEMO_POSITION = new Vector3( 0f, 240f, 0f );
	private Vector3 DEMO_SIZE = new Vector3( 256f, 64f, 1f );


	//「DEMO」を出して点滅させる
	public void appDemoObject()
	{
		GameObject obj = new GameObject();
		createObjectSprite( obj, "Demo", "ob_demo", DEMO_DEPTH );
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = DEMO_POSITION;
		obj.transform.localScale = DEMO_SIZE;

		// PingPong reverses at each end, so each fade to 0 and back to the starting alpha takes
		// 0.5 s.
		TweenAlpha.Begin( obj, BLINK_TIME, 0f ).style = UITweener.Style.PingPong;
	}
}
