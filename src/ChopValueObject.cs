/*
 * Shows the ob_perfect sprite. It slides in from x = -220 while fading in over 0.3 seconds, waits
 * 1 second, then slides back and fades out. Finally its whole GameObject is destroyed. The three
 * methods are chained by tween finish callbacks named as strings.
 */
using UnityEngine;

public class ChopValueObject : SpriteObject {
	
		private GameObject m_valueObject;
		private Vector3 VALUE_SCALE = new Vector3(220.0f,50.0f,1.0f);

		public void appValue(){
				m_valueObject = new GameObject ();
				UISprite valueSprite = createObjectSprite (m_valueObject, "Value", "ob_perfect");
				valueSprite.alpha = 0.0f;
		
				m_valueObject.transform.parent = this.gameObject.transform;
				m_valueObject.transform.localPosition = new Vector3 (-220.0f,0.0f,0.0f);
				m_valueObject.transform.localScale = VALUE_SCALE;

				TweenAlpha.Begin (m_valueObject, 0.3f, 1.0f);
				TweenPosition tPos = TweenPosition.Begin (m_valueObject, 0.3f, Vector3.zero);

				tPos.eventReceiver = this.gameObject;
				tPos.callWhenFinished = "returnValue";
		}

		/// <summary>
		/// Reuses the tweens created in appValue. The position tween gets new endpoints and plays
		/// forward. The alpha tween plays in reverse, so it runs from 1 back to 0.
		/// </summary>
		private void returnValue(){
			TweenPosition tPos = m_valueObject.GetComponent<TweenPosition>();
			tPos.delay = 1.0f;
			tPos.from = Vector3.zero;
			tPos.to = new Vector3(-220.0f,0.0f,0.0f);	
			tPos.eventReceiver = this.gameObject;
			tPos.callWhenFinished = "destroyValue";
			tPos.Reset();
			tPos.Play(true);

			TweenAlpha tAlpha = m_valueObject.GetComponent<TweenAlpha>();
			tAlpha.delay = 1.0f;
			tAlpha.Play(false);
		}
		
		private void destroyValue(){
			GameObject.Destroy(this.gameObject);
		}
}
