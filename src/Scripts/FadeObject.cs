/*
 * Fades a UISprite on this object in to opaque, holds it, then fades it back out, using one
 * TweenAlpha whose finish callback chains the steps. startFade plays 0 to 1. returnFade then
 * replays the tween backward after the wait time and sets WaitFlg, and destroyFade removes the
 * tween, clears alpha and clears WaitFlg. Callers can poll WaitFlg to tell whether the fade-out is
 * still running.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour
{
	// 変数
	private bool m_waitFlg;											// 待ちフラグ（終了しきる前に次の場所に飛びたい場合）
	/// <summary>
	/// This is how many seconds the sprite stays opaque before fading out.
	/// </summary>
	private float m_waitTime;										// 終了位置待つ時間
	
	// Use this for initialization
	void Awake ()
	{
		// startでやるとワンフレ差で黒くなって不透明設定がいけない時がある
		gameObject.GetComponent<UISprite>().alpha = 1f;				// 不透明100にしとく
	}

	#region ファンクション

	//================================================
	// フェードを始める
	//================================================
	public void startFade(float duration, float wait)
	{
		// Alpha is reset so the fade starts from clear even if a previous fade left the sprite
		// opaque.
		gameObject.GetComponent<UISprite>().alpha = 0f;				// 不透明0にしとかないと上から被るので不透明設定
		
		TweenAlpha tween = gameObject.GetComponent<TweenAlpha>();
		// An existing tween is reconfigured and restarted; otherwise Begin creates one with the
		// same callback.
		if(tween != null)
		{
			tween.enabled = true;
			tween.from = 0;
			tween.to = 1;
			tween.duration = duration;
			tween.eventReceiver = this.gameObject;
			tween.callWhenFinished = "returnFade";
			tween.Reset();
		}
		else
		{
			TweenAlpha twn = TweenAlpha.Begin(gameObject, duration, 1f);
			twn.eventReceiver = this.gameObject;					// イベント受けるオブジェクト
			twn.callWhenFinished = "returnFade";	
		}
		// アニメが終わった時の待ち時間
		m_waitTime = wait;
	}
	
	//================================================
	// フェードを明るくする
	//================================================
	public void startReturnFade(float duration)
	{
		// This fades from the current alpha to 0 without touching the callback or WaitFlg.
		TweenAlpha.Begin(gameObject, duration, 0f);
	}
	
	//================================================
	// フェードを明るくする
	//================================================
	private void returnFade()
	{
		// This runs only as startFade's callback, so the tween exists.
		TweenAlpha twn = gameObject.GetComponent<TweenAlpha>();
		twn.callWhenFinished = "destroyFade";		// 消えるタイミングを変更
		twn.enabled = false;						// 一旦penddingモードに入れて
		twn.delay = m_waitTime;						// 待ち時間設定
		twn.enabled = true;							// 起動してやる
		// Disabling and then enabling applies the new delay, and Play(false) runs the tween
		// backward from 1 to 0 after m_waitTime.
		twn.Play(false);							// 再生する
		
		// フレームすっ飛ばしで次のシーンへ飛ぶのを防ぐ
		m_waitFlg = true;
	}

	//================================================
	// フェードを消す
	//================================================
	private void destroyFade()
	{
		// Removing the tween makes the next startFade create a fresh one through Begin.
		Destroy(gameObject.GetComponent<TweenAlpha>());
		gameObject.GetComponent<UISprite>().alpha = 0;
		
		m_waitFlg = false;
	}
	
	#endregion ファンクション
	
	#region プロパティ

	// フェードの値を設定
	public float FadeAlpha{
		// This sets alpha directly, with no tween.
		set{gameObject.GetComponent<UISprite>().alpha = value;}
	}
	
	// 待ちフラグ
	public bool WaitFlg{
		get{return m_waitFlg;}
		set{m_waitFlg = value;}
	}
		 
	#endregion プロパティ
}
