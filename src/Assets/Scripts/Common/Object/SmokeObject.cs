/*
 * Spawns a puff of ten smoke sprites at a given local position under a "Smokes" child, which is
 * created on the first call and reused afterwards. Each sprite starts at twice the base size. Over
 * one second it grows to three times that size and rises 240 units with a random sideways offset.
 * Each sprite starts 0.1 s later than the one before. SpriteAlpha fades each sprite to half
 * opacity, back to zero, and then destroys it.
 */
using UnityEngine;

//-----------------------------------------------------
// 煙
//-----------------------------------------------------
public class SmokeObject : SpriteObject
{
	//--- private ------------------------------
	
	/// <summary>
	/// 煙の数
	/// </summary>
	private const int SMOKE_NUM = 10;
	
	/// <summary>
	/// 煙のパターン数
	/// </summary>
	private const int SMOKE_PATTERN = 10;
	
	/// <summary>
	/// 煙の横の大きさ
	/// </summary>
	private const float SMOKE_W = 118f;
	
	/// <summary>
	/// 煙の縦の大きさ
	/// </summary>
	private const float SMOKE_H = 116f;
	
	/// <summary>
	/// 煙の親
	/// </summary>
	private GameObject m_smokesParent;
	
	//--- method -------------------------------

	/// <summary>
	/// 煙を出す
	/// </summary>
	public void appSmoke( Vector3 vecPos )
	{
		// The container is created only once, so repeated calls stack their puffs under the same
		// parent.
		if( m_smokesParent == null ){
			m_smokesParent = new GameObject( "Smokes" );
			m_smokesParent.transform.parent = gameObject.transform;
			m_smokesParent.transform.localPosition = Vector3.zero;
			m_smokesParent.transform.localScale = Vector3.one;
		}
		
		GameObject[] obj = new GameObject[SMOKE_NUM];
		for( int i = 0; i < SMOKE_NUM; i++ ){
			obj[i] = new GameObject();
			// The helper gives each sprite a new increasing depth, but the next line overrides it,
			// so every smoke sprite draws at depth 100.
			UISprite spr = createObjectSprite( obj[i], "Smoke" + (i+1), "smoke" );
			spr.depth = 100;
			
			// 位置やスケールなど
			obj[i].transform.parent = m_smokesParent.transform;
			obj[i].transform.localPosition = vecPos;
			obj[i].transform.localScale = new Vector3( SMOKE_W*2f, SMOKE_H*2f, 1f );

			// 表示する時間を少しずつずらす
			float delay = i * 0.1f;
			
			TweenScale tweenScl = TweenScale.Begin( obj[i], 1f, new Vector3( SMOKE_W*3f, SMOKE_H*3f, 1f ) );
			tweenScl.delay = delay;
			// The integer Random.Range excludes its upper bound, so the factor is -2 to 2 and the
			// sideways drift runs from -118 to 118 in steps of 59.
			TweenPosition tweenPos = TweenPosition.Begin( obj[i], 1f, vecPos + new Vector3( Random.Range(-2,3) * SMOKE_W/2f, 240f, 0f ) );
			tweenPos.delay = delay;
			
			// 透明から始まって、透明になったら消える
			spr.alpha = 0f;
			SpriteAlpha sa = obj[i].AddComponent<SpriteAlpha>();
			
			// アニメーション強制終了を防ぐ
			sa.m_Delay = delay;
			
			// The fade-in goes from 0 to 0.5, and the fade-out starts from the same 0.5, so there
			// is no jump in alpha between the phases.
			sa.m_eAlpha = 0.5f;
			sa.m_bsAlpha = 0.5f;
			
			// ディレイ時間を与えているので、他もすべて足しておく
			sa.m_bDelay = 0.65f;
			// For sprite 0 the timing is: fade in over 0 to 0.1 s, hold 0.65 s, then fade out over
			// 0.75 to 1.0 s. The sprite is destroyed as its one-second tweens end, and each later
			// index is shifted by 0.1 s.
			sa.m_Duration = 0.1f;
			sa.m_bDuration = 0.25f;
			sa.setTweenAlpha( spr );
		}
		
		Singleton<SoundPlayer>.instance.playSE( "Smoke" );
	}

}
