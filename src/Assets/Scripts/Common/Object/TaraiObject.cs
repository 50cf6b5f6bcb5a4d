/*
 * Drops a tub sprite onto a set point, then bounces it away and fades it out. appTarai builds the
 * tub as a child sprite 480 units above FallPosition, scales it by TaraiScale and tweens it down
 * in 0.1 s. The end of that tween calls boundTarai, which pushes the tub with physics, spins and
 * fades it, spawns a damage effect at the landing point and plays sounds. The end of the fade
 * calls destroyTarai. FallPosition and TaraiScale are read only in appTarai, so both must be set
 * before it runs.
 */
using UnityEngine;

//-----------------------------------------------------
// 桶
//-----------------------------------------------------
public class TaraiObject : SpriteObject
{
	//--- private ------------------------------
	
	/// <summary>
	/// たらいのオブジェクト
	/// </summary>
	private GameObject m_trObject;
	
	/// <summary>
	/// 落下位置
	/// </summary>
	private Vector3 m_fallPosition = Vector3.zero;

	/// <summary>
	/// たらいのサイズ
	/// </summary>
	private Vector3 m_taraiScale = Vector3.one;

	
	//--- method -------------------------------

    /// <summary>
    /// 落下位置（プロパティ）
    /// </summary>
    public Vector3 FallPosition
    {
        get { return m_fallPosition; }
        set { m_fallPosition = value; }
	}

    /// <summary>
    /// スケール（プロパティ）
    /// </summary>
    public Vector3 TaraiScale
    {
        set { m_taraiScale = value; }
	}
	
	/// <summary>
	/// たらい
	/// </summary>
	public void appTarai()
	{
		m_trObject  = new GameObject();
		createObjectSprite( m_trObject, "Tarai", "tarai", 0 );
		
		// 位置やスケールなど
		m_trObject.transform.parent = gameObject.transform;
		m_trObject.transform.localPosition = new Vector3( m_fallPosition.x, 480f, m_fallPosition.z );
		// The base size of 257×78 is multiplied per axis by TaraiScale, so a scale of (0.5, 0.5)
		// gives 128.5×39.
		m_trObject.transform.localScale = new Vector3( 257f * m_taraiScale.x, 78f * m_taraiScale.y, 1f );
		
		// 落ちてくる動き
		TweenPosition tp = TweenPosition.Begin( m_trObject, 0.1f, m_fallPosition );
		// Key 0 gets tangent 2 so the tub leaves fast, and key 1 gets tangent 0 so it settles flat
		// on the landing point.
		tp.animationCurve.MoveKey( 0, new Keyframe( 0, 0, 2f, 2f ) );
		tp.animationCurve.MoveKey( 1, new Keyframe( 1, 1, 0, 0 ) );
		tp.eventReceiver = gameObject;
		// boundTarai is looked up by this name on the host object.
		tp.callWhenFinished = "boundTarai";
		
		Rigidbody2D rb = m_trObject.AddComponent<Rigidbody2D>();
		rb.mass = 1f;
		rb.angularDrag = 0.05f;
		rb.gravityScale = 1f;
		rb.fixedAngle = true;
	}
	
	/// <summary>
	/// たらいが弾む
	/// </summary>
	void boundTarai()
	{
		m_trObject.rigidbody2D.AddForce( new Vector2( 120f, 120f ) );
		
		// 回転
		TweenRotation.Begin( m_trObject, 0.5f, Quaternion.Euler( 0f, 0f, 250f ) );
		
		// 透明に
		TweenAlpha ta = TweenAlpha.Begin( m_trObject, 1f, 0f );
		ta.eventReceiver = gameObject;
		ta.callWhenFinished = "destroyTarai";
		
		// たらいエフェクト
		DmgEffectObject deo = gameObject.AddComponent<DmgEffectObject>();
		deo.m_sceneAtlas = m_sceneAtlas;
		deo.EffectPosition = m_fallPosition;
		deo.appDamageEffect();
		
		Singleton<SoundPlayer>.instance.playSE( "Tarai_Hit" );
		// Random.Range with int arguments excludes its upper bound, so this picks Ita01 or Ita02.
		Singleton<SoundPlayer>.instance.playVoice( "Ita0"+Random.Range(1,3) );
	}
	
	/// <summary>
	/// たらいを消す
	/// </summary>
	void destroyTarai()
	{
		// Destroys the host object and not only the tub, which also removes the DmgEffectObject
		// that boundTarai added to it.
		Destroy( gameObject );
	}
}
