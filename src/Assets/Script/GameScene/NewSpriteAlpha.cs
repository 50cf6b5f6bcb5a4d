using UnityEngine;

/// <summary>
/// Plays a two-stage alpha animation on its own object, then deactivates it. By default it fades 0
/// to 1 over 0.1 s after 1 s, then 1 to 0 over 0.3 s after another 1 s. One TweenAlpha is created
/// on first use and reconfigured for each stage.
/// </summary>
public class NewSpriteAlpha : MonoBehaviour
{
	public float			m_startBefore			= 0;
	public float			m_endBefore				= 1;
	public float			m_startAfter			= 1;
	public float			m_endAfter				= 0;
	public float			m_durationBefore		= 0.1f;
	public float			m_durationAfter			= 0.3f;
	public float			m_delayBefore			= 1;
	public float			m_delayAfter			= 1;
	
	private TweenAlpha		m_twa					= null;
	
	public void startAlphaAnimation(UISprite spr)
	{
		// Only the passed sprite's alpha is set here; the tween itself runs on this component's
		// object.
		spr.alpha	= m_startBefore;
		
		if (m_twa == null)
		{
			m_twa	= TweenAlpha.Begin(this.gameObject,m_durationBefore,m_endBefore);
		}
		else
		{
			m_twa.from		= m_startBefore;
			m_twa.to		= m_endBefore;
			m_twa.duration	= m_durationBefore;
		}
		m_twa.delay			= m_delayBefore;
		m_twa.eventReceiver	= this.gameObject;
		m_twa.callWhenFinished	= "returnAlphaAnimation";
		m_twa.Reset();
		m_twa.Play(true);
	}

	protected void returnAlphaAnimation()
	{
		m_twa.from				= m_startAfter;
		m_twa.to				= m_endAfter;
		m_twa.duration			= m_durationAfter;
		m_twa.delay				= m_delayAfter;
		m_twa.eventReceiver		= this.gameObject;
		// Chaining to disableObject ends the sequence; startAlphaAnimation must be called again to
		// replay it.
		m_twa.callWhenFinished	= "disableObject";
		
		m_twa.Reset();
		m_twa.Play(true);
	}

	private void disableObject()
	{
		gameObject.SetActive(false);
	}
}
