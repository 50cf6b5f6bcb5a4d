using UnityEngine;

/// <summary>
/// Runs a two-phase alpha tween on its own object. setTweenAlpha sets the sprite to m_sAlpha and
/// fades it to m_eAlpha after m_Delay. When that finishes, endAlpha reconfigures the same
/// TweenAlpha to go from m_bsAlpha to m_beAlpha after m_bDelay, and destroySprite then removes the
/// whole object. The fields must be set before setTweenAlpha is called.
/// </summary>
public class SpriteAlpha : MonoBehaviour
{
    public float m_sAlpha;
    public float m_beAlpha;
    
	/// <summary>
	/// 終値
	/// </summary>
	public float m_eAlpha = 1f;
	
	/// <summary>
	/// 始値
	/// </summary>
	public float m_bsAlpha = 1f;
    
    public float m_Duration = 0.1f;
    public float m_bDuration = 0.3f;

    /// <summary>
    /// 表示待機時間
    /// </summary>
    public float m_Delay = 1f;

	/// <summary>
	/// 戻り表示待機時間
	/// </summary>
	public float m_bDelay = 1f;

    public void setTweenAlpha( UISprite spr ){
	    spr.alpha = m_sAlpha;
	    TweenAlpha ta = TweenAlpha.Begin( this.gameObject, m_Duration, m_eAlpha );
	    ta.delay = m_Delay;
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "endAlpha";
	}
	
	protected void endAlpha(){
		// Reuses the tween that setTweenAlpha started instead of adding a second one.
		TweenAlpha ta = this.gameObject.GetComponent<TweenAlpha> ();
		ta.from = m_bsAlpha;
		ta.to = m_beAlpha;
		ta.duration = m_bDuration;
		ta.delay = m_bDelay;
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "destroySprite";
		ta.Reset ();
	}
	
	public void destroySprite(){
		Destroy (gameObject);
	}
}
