/*
 * Shows a "LifeGain" sprite that slides in from the left, holds, slides back out and then destroys
 * its whole owning object. appGain starts the entry, and the TweenPosition callbacks chain
 * returnGain and then destroyGain.
 */
using UnityEngine;

// õÌÁyitB
public class LifeGainObject : SpriteObject
{
	// Ì¾³ÌÁ
	private GameObject m_gainObject;					// ÁÌXvCgði[·éÏ
	private Vector3 GAIN_SCALE = new Vector3(240,50,1);	// Ì¾³ÌÁÌXP[
	
	// Ì¾³\¦
	public void appGain()
	{
		// Xvðìê¬
		m_gainObject	= new GameObject();
		UISprite	gainSpr	= createObjectSprite(m_gainObject,"LifeGain","ob_lifegain");
		gainSpr.alpha	= 0;
		// I}[p[cÌqÉ·é
		m_gainObject.transform.parent	= this.gameObject.transform;
		// üÊu
		m_gainObject.transform.localPosition	= new Vector3(-220,0,0);
		// XP[Ì±¢
		m_gainObject.transform.localScale		= GAIN_SCALE;
		// ø¾
		TweenAlpha.Begin(m_gainObject,0.3f,1);
		// Ú®
		TweenPosition	gainTwpos	= TweenPosition.Begin(m_gainObject,0.3f,Vector3.zero);
		gainTwpos.eventReceiver			= this.gameObject;
		gainTwpos.callWhenFinished		= "returnGain";
	}
	
	// êÔ
	private void returnGain()
	{
		// ÁÌÚ®ÂÆAJnÌÔðÄÇÉ·é
		TweenPosition	gainTwpos	=	m_gainObject.GetComponent<TweenPosition>();
		// The same tween is reused, so its delay, endpoints and callback are set before Reset and
		// Play. After a 1 s hold it returns to -220 while the alpha tween plays back to 0.
		gainTwpos.delay	= 1;
		// üÊuwè
		gainTwpos.from	=	Vector3.zero;
		gainTwpos.to	=	new Vector3(-220f,0,0);
		// jüÊÌÄÑoµÊÌwè
		gainTwpos.eventReceiver			= this.gameObject;
		gainTwpos.callWhenFinished		= "destroyGain";
		gainTwpos.Reset();
		// èÔ(ÉØèÖü®ìÉü)
		gainTwpos.Play(true);
		// èÔ»¿(FÈErÏ»)
		TweenAlpha	gainTwa	= m_gainObject.GetComponent<TweenAlpha>();
		gainTwa.delay	= 1;
		gainTwa.Play(false);
	}
	
	// Ì¾³ÌÁjü
	private void destroyGain()
	{
		// Destroys this object, not only the gain sprite.
		Destroy(this.gameObject);
	}
}
