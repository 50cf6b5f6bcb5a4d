/*
 * Shows a touch marker that grows from zero to 128 units in 0.2 s while fading out, then deletes
 * itself.
 */
using UnityEngine;

/// <summary>
/// タッチ時の丸い演出
/// Prefab：なし
/// </summary>
public class TouchObject : SpriteObject {
	
	private GameObject m_touchObject;		// タッチ当たり判定用オブジェクト
	
	//----------------------
	// タッチした所に演出を作成する
	//----------------------
	public void appTouchObject(Vector3 vecPos) {
		GameObject obj = new GameObject();
		// Holds only the latest marker; the fade's finish callback destroys whatever it points to
		// then.
		m_touchObject = obj;
		createObjectSprite( obj, "TouchObject", "touchpoint" );
		obj.transform.parent = gameObject.transform;
		obj.transform.localPosition = vecPos + new Vector3(-48.0f, 20.0f, 0.0f);
		obj.transform.localScale = Vector3.zero;
		
		// 透明にする
		TweenAlpha tAlpha = TweenAlpha.Begin(obj, 0.1f, 0.0f);
		tAlpha.delay = 0.1f;
		// The fade ends after its 0.1 s delay plus 0.1 s, when the tween calls destroyTouchObject
		// by name on this object.
		tAlpha.eventReceiver = gameObject;
		tAlpha.callWhenFinished = "destroyTouchObject";
		
		// 拡大する
		TweenScale.Begin(obj, 0.2f, new Vector3(128.0f, 128.0f, 1.0f));
	}
	
	//----------------------
	// タッチオブジェクト削除
	//----------------------
	private void destroyTouchObject() {
		Destroy(m_touchObject);	
	}
}
