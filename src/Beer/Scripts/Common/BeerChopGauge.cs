/*
 * Draws the chop timing gauge: a parent object slides up from below and holds back, content,
 * center mark, a moving thumb and a frame. Each frame the caller passes a position ratio that
 * places the thumb until stopThumb freezes it and leaves a fading copy at the stop point.
 * fadeoutChopGauge fades every part and destroys the parent when the content fade ends.
 * appBeerChopGauge must run before updateChopGauge has any effect, and stopThumb and
 * fadeoutChopGauge expect the parts to exist already.
 */
using UnityEngine;

/// <summary>
/// チョップゲージ
/// </summary>
public class BeerChopGauge : SpriteObject
{
	//配置
	Vector3 GAUGE_POS = new Vector3(0.0f, -220.0f, 0.0f);
	Vector3 GAUGE_SIZE = new Vector3(544.0f, 32.0f, 1.0f);	//低の大きさ
	Vector3 CONTENT_SIZE = new Vector3(120.0f,32.0f, 1.0f);	//コンテンツの大きさ
	Vector3 CENTER_SIZE = new Vector3(2.0f,28.0f, 1.0f);	//CENTERの大きさ
	Vector3 THUMB_SIZE = new Vector3(28.0f, 28.0f, 1.0f);
	//TweenParameterウェイト
	private float APP_SPEED = 0.2f;
	
	/// <summary>
	/// Thumb x equals this value times the ratio, so a ratio of 0.5 puts the thumb at 256.
	/// </summary>
	private float GAUGE_THUMB_RANGE = 512.0f;	//ゲージの動界
	
	//チョップ設定
	private GameObject m_gaugeParent;
	private GameObject m_thumb;
	private GameObject m_content;
	private GameObject m_center;
	private GameObject m_back;
	private GameObject m_frame;
	
	/// <summary>
	/// Stays set from stopThumb until the next appBeerChopGauge, so the thumb holds where it was
	/// stopped.
	/// </summary>
	private bool m_stopFlg = false;
	
	//チョップゲージ
	public void appBeerChopGauge()
	{
		// After destroyChopGauge, Unity's overloaded null check treats the destroyed parent as
		// null, so the next call rebuilds the gauge. Otherwise only the stop flag is cleared.
		if(m_gaugeParent == null)
		{
			//親生
			m_gaugeParent = new GameObject("BeerChopGauge");
			m_gaugeParent.transform.parent = gameObject.transform;
			// Starts 140 units below GAUGE_POS so the tween slides the gauge up into place.
			m_gaugeParent.transform.localPosition = new Vector3(0.0f,-360.0f,0.0f);
			m_gaugeParent.transform.localScale = Vector3.one;
			TweenPosition.Begin(m_gaugeParent,APP_SPEED,GAUGE_POS);
			
			//本体生成
			m_back = new GameObject();
			UISprite sprite = createObjectSprite(m_back,"Back","st02_gauge_02");
			sprite.alpha = 0.5f;
			sprite.type = UISprite.Type.Sliced;
			m_back.transform.parent = m_gaugeParent.transform;
			m_back.transform.localPosition = Vector3.zero;
			m_back.transform.localScale = GAUGE_SIZE;
			
			//コンテンツ
			m_content = new GameObject();
			UISprite content = createObjectSprite(m_content,"Content","st02_gauge_03");
			content.type = UISprite.Type.Sliced;
			m_content.transform.parent = m_gaugeParent.transform;
			m_content.transform.localPosition = Vector3.zero;
			m_content.transform.localScale = CONTENT_SIZE;
			
			//センター
			m_center = new GameObject();
			UISprite center = createObjectSprite(m_center,"Center","st02_gauge_center");
			center.type = UISprite.Type.Sliced;
			m_center.transform.parent = m_gaugeParent.transform;
			m_center.transform.localPosition = Vector3.zero;
			m_center.transform.localScale = CENTER_SIZE;
			
			//サム生成
			m_thumb = new GameObject();
			createObjectSprite(m_thumb,"Thumb","st02_gauge_point");
			m_thumb.transform.parent = m_gaugeParent.transform;
			// Starts at half the range (x = 256) before the first update.
			m_thumb.transform.localPosition = new Vector3(GAUGE_THUMB_RANGE/2.0f,0.0f,0.0f);
			m_thumb.transform.localScale = THUMB_SIZE;
			
			//フレーム
			m_frame = new GameObject();
			UISprite frame = createObjectSprite(m_frame,"Frame","st02_gauge_01");
			frame.type = UISprite.Type.Sliced;
			m_frame.transform.parent = m_gaugeParent.transform;
			m_frame.transform.localPosition = Vector3.zero;
			m_frame.transform.localScale = GAUGE_SIZE;
		}
		m_stopFlg = false;
	}
	
	//アップデート
	public void updateChopGauge(float posRatio)
	{
		if(m_gaugeParent != null)
		{
			if(!m_stopFlg)
			{
				// The thumb moves only along x. The ratio is not clamped, so values outside 0 to 1
				// place it past the range.
				m_thumb.transform.localPosition = new Vector3(GAUGE_THUMB_RANGE*posRatio,0.0f,0.0f);
			}
		}
	}
	
	//サムストップ
	public void stopThumb()
	{
		m_stopFlg = true;
		thumbStopTrail();
	}
	
	//サムストップトレイル
	private void thumbStopTrail()
	{
		//トレイル
		GameObject trail = Instantiate(m_thumb) as GameObject;
		// The copy is reparented and given the thumb's position and scale so it appears exactly
		// over the stopped thumb.
		trail.transform.parent = m_gaugeParent.transform;
		trail.transform.localPosition = m_thumb.transform.localPosition;
		trail.transform.localScale = m_thumb.transform.localScale;
		// The alpha tween calls destroySelf on the copy itself, which is presumably what the added
		// DestroyObject component receives.
		trail.AddComponent<DestroyObject>();
		TweenAlpha alpha = TweenAlpha.Begin(trail,0.4f,0.0f);
		alpha.eventReceiver = trail;
		alpha.callWhenFinished = "destroySelf";
		// Grows the copy by 80 units on each side over the same 0.4 seconds it takes to fade.
		TweenScale.Begin(trail,0.4f,trail.transform.localScale+new Vector3(80.0f,80.0f,0.0f));
	}
	
	//フェードアウト
	public void fadeoutChopGauge()
	{
		TweenAlpha.Begin(m_frame,APP_SPEED,0.0f);
		TweenAlpha.Begin(m_back,APP_SPEED,0.0f);
		TweenAlpha.Begin(m_thumb,APP_SPEED,0.0f);
		TweenAlpha.Begin(m_center,APP_SPEED,0.0f);
		// Only the content tween carries the callback. All five tweens share APP_SPEED, so they
		// finish together.
		TweenAlpha alpha = TweenAlpha.Begin(m_content,APP_SPEED,0.0f);
		alpha.eventReceiver = gameObject;
		alpha.callWhenFinished = "destroyChopGauge";
	}
	
	//チョップゲージ破棄
	private void destroyChopGauge()
	{
		// Destroying the parent removes every part, including any leftover stop trails.
		Destroy(m_gaugeParent);
	}
}
