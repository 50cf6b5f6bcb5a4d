/*
 * Builds one slash streak as a child sprite of this object and animates it along m_slashAngle.
 * After m_slashDelay, the streak slides from half a step behind m_slashPosition to a full step
 * past it. At the same time it grows from zero width to m_slashScale. A SpriteAlpha component
 * fades it in, fades it out and then destroys it. The setters have to be called before appSlash,
 * because it reads the fields only when it runs.
 */
using UnityEngine;

//-----------------------------------------------------
// 斬るオブジェクト
//-----------------------------------------------------
public class SlashObject : SpriteObject
{
	//--- private ------------------------------
	
	/// <summary>
	/// 角度
	/// </summary>
	private float m_slashAngle;
	
	/// <summary>
	/// 表示遅延時間
	/// </summary>
	private float m_slashDelay;
	
	/// <summary>
	/// サイズ
	/// </summary>
	private Vector3 m_slashScale = new Vector3( 316f, 18f, 1f );
	
	/// <summary>
	/// 位置
	/// </summary>
	private Vector3 m_slashPosition = new Vector3( 0f, 0f, 0f );
	
	
	//--- method -------------------------------

	/// <summary>
	/// 斬る
	/// </summary>
	public void appSlash( bool seFlg )
	{
		GameObject obj = new GameObject();
		float radAngle = m_slashAngle * Mathf.Deg2Rad;
		Vector3 dirVec = new Vector3( Mathf.Cos( radAngle ), Mathf.Sin( radAngle ), 0f );

		// スプライト
		UISprite spr = createObjectSprite( obj, "Slash", "slash" );
		
		// 位置やスケールなど
		obj.transform.parent = gameObject.transform;
		// Worked example at angle 0: dirVec is (1,0), so the streak starts at position minus
		// (20,0,0) and the move tween (below) ends at position plus (40,0,0), a 60-unit travel
		// along the slash direction.
		obj.transform.localPosition = m_slashPosition - new Vector3( 40f * dirVec.x/2f, 40f * dirVec.y/2f, 0f );
		obj.transform.localRotation = Quaternion.Euler( 0f, 0f, m_slashAngle );
		// Zero X scale lets the streak grow out along its own X axis, which the rotation above
		// lines up with the slash direction.
		obj.transform.localScale = new Vector3( 0f, 18f, 1f );

		TweenPosition tweenPos = TweenPosition.Begin( obj, 0.2f, m_slashPosition + new Vector3( 40f * dirVec.x, 40f * dirVec.y, 0f ) );
		tweenPos.delay = m_slashDelay;

		// スケーリング
		TweenScale tweenScl = TweenScale.Begin( obj, 0.2f, m_slashScale );
		tweenScl.delay = m_slashDelay;
		if( seFlg ){
			// The scale tween calls the method named here on this object when it finishes, so the
			// sound plays when the streak reaches full size, delay plus 0.2 s after the call.
			tweenScl.eventReceiver = gameObject;
			tweenScl.callWhenFinished = "playSlashSE";
		}
		
		// 透明から始まって、透明になったら消える
		spr.alpha = 0f;
		SpriteAlpha sa = obj.AddComponent<SpriteAlpha>();
		
		// ディレイ時間を与えているので、他もすべて足しておく
		sa.m_Delay = m_slashDelay;
		// The fade-in takes 0.1 s after the slash delay, and the fade-out follows with no wait and
		// also takes 0.1 s. The sprite is therefore destroyed at delay plus 0.2 s, just as the
		// move and scale tweens end.
		sa.m_bDelay = 0f;
		sa.m_Duration = 0.1f;
		sa.m_bDuration = 0.1f;
		sa.setTweenAlpha( spr );

	}
	

	/// <summary>
	/// 斬SEを鳴らす
	/// </summary>
	private void playSlashSE()
	{
		Singleton<SoundPlayer>.instance.playSE( "Ninja_Cut_03" );
	}
		
	
	//--- accessor -----------------------------
	
    /// <summary>
    /// 位置（プロパティ）
    /// </summary>
    public Vector3 SlashPosition
    {
        set { m_slashPosition = value; }
	}

    /// <summary>
    /// スケール（プロパティ）
    /// </summary>
    public Vector3 SlashScale
    {
        set { m_slashScale = value; }
	}
	
    /// <summary>
    /// 角度（プロパティ）
    /// </summary>
    public float SlashAngle
    {
        set { m_slashAngle = value; }
	}
	
    /// <summary>
    /// 表示遅延時間（プロパティ）
    /// </summary>
    public float SlashDelay
    {
        set { m_slashDelay = value; }
	}
	
}
