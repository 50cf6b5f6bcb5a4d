using UnityEngine;

//--------------
// 滝の評価表示（0:ジャスト 1:OK 2:失敗）
//--------------

public class TakiValueObject : SpriteObject {
	
	private GameObject m_valueObject;
	private Vector3[] VALUE_SCALE = {
		new Vector3(180.0f, 52.0f, 1.0f),
		new Vector3(160.0f, 52.0f, 1.0f),
		new Vector3(160.0f, 52.0f, 1.0f),
	};
	
	//----------------------
	// 評価を表示する
	//----------------------
	public void appValue(int valueNum) {
		
		m_valueObject = new GameObject();
		UISprite valueSprite = createObjectSprite(m_valueObject, "Value", "st02_value" + (valueNum + 1).ToString().PadLeft(2, '0'));
		valueSprite.alpha = 0.0f;
		
		m_valueObject.transform.parent = gameObject.transform;
		m_valueObject.transform.localPosition = new Vector3(0.0f, -80.0f, 0.0f);
		m_valueObject.transform.localScale = VALUE_SCALE[valueNum];
		
		TweenAlpha.Begin(m_valueObject, 0.3f, 1.0f);
		TweenPosition tPos = TweenPosition.Begin(m_valueObject, 0.3f, Vector3.zero);
		tPos.eventReceiver = gameObject;
		tPos.callWhenFinished = "returnValue";
	}
	
	//----------------------
	// 上に抜けながら消える
	//----------------------
	private void returnValue() {
		
		TweenPosition tPos = m_valueObject.GetComponent<TweenPosition>();
		tPos.delay = 0.2f;
		tPos.from = Vector3.zero;
		tPos.to = new Vector3(0.0f, 80.0f, 0.0f);
		tPos.eventReceiver = gameObject;
		tPos.callWhenFinished = "destroyValue";
		tPos.Reset();
		tPos.Play(true);
		
		TweenAlpha tAlpha = m_valueObject.GetComponent<TweenAlpha>();
		tAlpha.delay = 0.2f;
		tAlpha.Play(false);
	}
	
	//----------------------
	// 削除
	//----------------------
	private void destroyValue() {
		Destroy(gameObject);
	}
}
