/*
 * Spawns one "clash" sprite at EffectPosition under this object, grows it from zero to 340 while
 * fading it in over 0.1 s, and destroys the sprite when the fade's finish callback fires.
 */
using UnityEngine;

public class DmgEffectObject : SpriteObject
{	
	private GameObject m_dmgObject;						// ダメージエフェクト
	private Vector3 m_effectPosition = new Vector3(0, 0, 0);
	/// <summary>
	/// This must be set before appDamageEffect, which reads it once.
	/// </summary>
	public Vector3 EffectPosition{set{m_effectPosition = value;}}
	
	//=================================================
	// ダメージエフェクト作成
	//=================================================
	public void appDamageEffect()
	{
		// ダメージエフェクトスプライト作成
		m_dmgObject = new GameObject();
		UISprite dmgSprite = createObjectSprite(m_dmgObject, "DamageEffect", "clash", 1);
		
		// 親オブジェクトの設定
		m_dmgObject.transform.parent	= this.gameObject.transform;
		
		// 位置の設定
		m_dmgObject.transform.localPosition = m_effectPosition;
		// サイズの設定
		m_dmgObject.transform.localScale	= new Vector3(0, 0, 0);
		
		// 不透明度設定
		dmgSprite.alpha 					= 0f;
		
		// 大小
		TweenScale.Begin(m_dmgObject, 0.1f, new Vector3(340, 340, 1));
		
		// フェードイン終わったら削除
		TweenAlpha twn = TweenAlpha.Begin(m_dmgObject, 0.1f, 1f);
		// NGUI sends the named message to this object when the tween ends, so the string must
		// match the private method below.
		twn.eventReceiver = this.gameObject;
		twn.callWhenFinished = "destroyDamage";
	}
	
	//=================================================
	// ダメージエフェクトの削除
	//=================================================
	private void destroyDamage()
	{
		// Only the sprite is destroyed; this component's object stays.
		Destroy(m_dmgObject);
	}
}
