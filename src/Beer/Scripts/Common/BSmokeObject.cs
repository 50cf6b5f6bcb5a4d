/*
 * Builds the chop smoke burst: six smoke sprites placed at random spots around this object fade
 * in, shrink to nothing, and report back through a tween callback. Once all six have reported, the
 * whole object destroys itself.
 */
using UnityEngine;

/// <summary>
/// チョップ演出-煙
/// </summary>
public class BSmokeObject : SpriteObject
{
	//UIパラメータ
	private const int SMOKE_NUM = 6;
	private const float SMOKE_W = 236.0f;
	private const float SMOKE_H = 232.0f;
	/// <summary>
	/// Counts finished shrink tweens; countBanish compares it against SMOKE_NUM.
	/// </summary>
	private int m_banishNum = 0;
	
	//チョップ演出-煙を生成
	public void appSmoke()
	{
		for(int i=0;i<SMOKE_NUM;i++)
		{
			GameObject smoke = new GameObject();
			UISprite sprite = createObjectSprite(smoke,"Smoke" + (i+1),"smoke");
			sprite.alpha = 0.0f;
			smoke.transform.parent = gameObject.transform;
			// Random.Range with int bounds excludes the maximum, so puffs land at x from -100 to
			// 100 and y from -200 to 200.
			smoke.transform.localPosition = new Vector3(Random.Range(-100,101), Random.Range(-200, 201), 0.0f);
			smoke.transform.localRotation = Quaternion.Euler(new Vector3(0.0f,0.0f,Random.Range(0,360)));
			smoke.transform.localScale = new Vector3(SMOKE_W,SMOKE_H,1.0f);
			// One shared random offset per puff keeps its fade-in and shrink in step with each
			// other.
			float delay = Random.Range(0.0f,0.2f);
			TweenAlpha alphaTween = TweenAlpha.Begin(smoke,0.1f,1.0f);
			alphaTween.delay = 0.1f + delay;
			TweenScale scaleTween = TweenScale.Begin(smoke,0.2f,Vector3.zero);
			scaleTween.delay = 0.2f + delay;
			// The scale tween, not the alpha tween, reports completion, because the puff is only
			// gone once it has shrunk to zero.
			scaleTween.eventReceiver = gameObject;
			scaleTween.callWhenFinished = "countBanish";
		}
	}
	
	//消えたカウント
	private void countBanish()
	{
		m_banishNum++;
		if(m_banishNum >= SMOKE_NUM)
		{
			Destroy(gameObject);
		}
	}
}
