/*
 * Shows a value sprite that rises from 80 units below into place while fading in, then rises 80
 * more units while fading out, and finally destroys its own object; each stage is started by the
 * previous tween's finish callback.
 */
using UnityEngine;

public class RunValueObject : SpriteObject {

	GameObject m_valueObject;
	private Vector3[] VALUE_SCALE = {
		new Vector3(180f,52f,1),
		new Vector3(160f,52f,1),
		new Vector3(160f,52f,1),
	};

	public RunValueObject(){

	}
	/// <summary>
	/// valueNum must be 0 to 2 to index VALUE_SCALE; it is shifted by one and padded, so 0 selects
	/// the sprite suffix 01.
	/// </summary>
	public void appValue(int valueNum){

		m_valueObject = new GameObject();
		UISprite valueSprite = createObjectSprite(m_valueObject,"Value","st01_value"+(valueNum+1).ToString().PadLeft(2,'0'));
		valueSprite.alpha = 0f;

		m_valueObject.transform.parent = base.gameObject.transform;
		m_valueObject.transform.localPosition = new Vector3(0f,-80f,0f);
		m_valueObject.transform.localScale = VALUE_SCALE[valueNum];
		
		TweenAlpha.Begin(m_valueObject, 0.3f, 1);
		TweenPosition valuePos = TweenPosition.Begin(m_valueObject, 0.3f, Vector3.zero);
		valuePos.eventReceiver = gameObject;
		// The callback is found by method name, so renaming returnValue or destroyValue breaks the
		// chain.
		valuePos.callWhenFinished = "returnValue";

	}

	private void returnValue(){

		TweenPosition valuePos = m_valueObject.GetComponent<TweenPosition>();
		valuePos.delay = 0.2f;
		valuePos.from = Vector3.zero;
		valuePos.to = new Vector3(0f,80f,0f);
		valuePos.eventReceiver = gameObject;
		valuePos.callWhenFinished = "destroyValue";
		valuePos.Reset();
		valuePos.Play(true);

		TweenAlpha alpha = m_valueObject.GetComponent<TweenAlpha>();
		alpha.delay = 0.2f;
		alpha.Play(false);
		
	}

	private void destroyValue(){
		Destroy(gameObject);
	}
		
}
