/*
 * Runs the girl character's scripted motions as a small state machine built on coroutines. Writing
 * NowGirlState stores a requested state and stops any running motion coroutine. On a later frame,
 * Update turns that request into a new coroutine through startMotionCoroutine and then clears it,
 * so each request starts one motion. Most motion coroutines finish by writing NowGirlState
 * themselves, which chains them (Move_Pray into Pray, then back to Move_Fixed and Wait). girlWait
 * ends without a new request, so the girl stays idle until something outside sets a state. All
 * coroutines share the girl transform, its shadow, the GirlAnimator found in Start and the
 * serialized scene objects.
 */
using UnityEngine;
using System.Collections;

public class GirlMotion : MonoBehaviour {
	// 固定シェイダーシャドウの位置調整用
	private const float SHADOW_OFFSET_Y				= 0.1f;
	// 「待機」状態の時間
	private const float GIRL_WAIT_SECOND			= 5f;
	// 移動終了後の待機時間
	private const float GIRL_MOVE_DELAY				= 0.5f;
	// お祈り状態の時間
	private const float GIRL_PRAY_SECOND			= 10f;
	// モーション時間の差調整
	private const float MOTION_END_DELAY			= 0.5f;
	// ワープの余韻時間
	private const float WARP_END_DELAY				= 2f;

	// ボール移動にかかる時間
	private const float BALL_MOVE_SECOND			= 0.1f;

	/// <summary>
	/// Each value except None has its own case in Update, which starts a coroutine for it. None
	/// means no pending request.
	/// </summary>
	public enum GirlState {
		None,
		Wait,			// 立ち止まり
		Move_Fixed,		// 固定位置への移動
		Move_Pray,		// お祈りのために移動
		Pray,			// お祈り

		Warp_Smoke,		// ワープからのけむり
		StandSleep,		// たち寝モーション
		Lonely,			// 孤独モーション
		Search02,		// 探すモーション2
		Hore01,			// ほめられてテレモーション
		Hore02,			// なぜほめられているのかモーション
		Present,		// プレゼントもらってうれしいよモーション
		Sleep_Smoke,	// ねるモーン
		Ninpo01,		// 秘術発動

		Shuriken01,		// 手裏剣ガチャ
		Shuriken02,		// 手裏剣乱打

		Move_Weapon01,		// 戦うための武器を探しに行く
		Move_Weapon02,		// 戦うための武器を探しに行く
		Weapon_Search01,	// 戦うための武器を探すモーション
		Weapon_Search02,	// 戦うための武器を探すモーション

		Silence,		// Girl消去(ステージ1)
		Attack,			// 攻撃
	};
	private const float GIRL_MOVE_NORMAL			= 2f;	// 移動にかかる時間
	private const float GIRL_MOVE_FAST				= 1f;	// 移動にかかる時間
	// 眠っている時間
	private const float GIRL_SLEEPING_SECOND		= 10f;
	// 固定シェーダー上の位置
	private Vector3 GIRL_FIXED_POSITION				= new Vector3( -8f, -1f, 6f );
	private Vector3 GIRL_FIXED_ROTATION				= new Vector3( 0f, 170f, 0f );
	// お祈りのために移動する際の移動先
	private Vector3 GIRL_PRAY_POSITION				= new Vector3( 5.8f, -1f, 28f );
	private Vector3 GIRL_PRAY_ROTATION				= Vector3.zero;
	// 武器を探すために移動する際の移動先	
	private Vector3 GIRL_SEACH_POSITION				= new Vector3( -8f, -1f, 33f );
	private Vector3 GIRL_SEACH_ROTATION				= Vector3.zero;

	// ワープの際のGirl
	private Vector3 GIRL_WARP_POSITION				= new Vector3( -12f, -1f, -32f );

	// ボールが投げられ始める位置
	private Vector3 BALL_START_POS					= new Vector3( -6.5f, 5.7f, 1f );
	// ボールが投げられ終わる位置
	private Vector3 BALL_END_POS					= new Vector3( -8f, 0f, 2f );

	
	/// <summary>
	/// Found by the "Girl_M" tag in Start. Every motion moves or rotates this object, so Start must
	/// run before any state is requested.
	/// </summary>
	private	GameObject		m_girlObject;

	/// <summary>
	/// Kept under the girl whenever her position changes, raised by SHADOW_OFFSET_Y so it sits just
	/// above her feet.
	/// </summary>
	[SerializeField] GameObject m_girlShadow;

	/// <summary>
	/// Spun about Y during the secret-art motion, but only when the room's part flag 0 is set. Its
	/// rotation is restored afterwards.
	/// </summary>
	[SerializeField] GameObject m_sakuraObject;

	/// <summary>
	/// Its child ParticleEmitters have emission switched off during the secret-art motion when the
	/// room's part flag 8 is set.
	/// </summary>
	[SerializeField] GameObject m_fireObject;

	/// <summary>
	/// Slid from the origin to z = 11 and back again to open and close around the shuriken scene.
	/// </summary>
	[SerializeField] GameObject m_fusumaObject;
	
	[SerializeField] private GirlEmotion		m_girlEmotion;
	/// <summary>
	/// Fetched from the girl object in Start. It drives separate body and head animation layers.
	/// </summary>
	private GirlAnimator	m_girlAnimator;
	/// <summary>
	/// One-shot request read by Update. Update clears it back to None once it has started the
	/// matching coroutine.
	/// </summary>
	private GirlState		m_girlState;
	/// <summary>
	/// Last state written through NowGirlState. Unlike m_girlState it is not cleared, so the getter
	/// still reports the state after Update has consumed the request.
	/// </summary>
	private GirlState		m_nowState;
	/// <summary>
	/// Duration of girlMove. Callers reset it to GIRL_MOVE_NORMAL before requesting Move_Fixed, and
	/// it also scales the turn time and footstep interval.
	/// </summary>
	private float			m_moveSecond	= GIRL_MOVE_NORMAL;
	/// <summary>
	/// The coroutine currently running a motion, kept so the setter and OnDestroy can stop it.
	/// </summary>
	private IEnumerator		m_runTimeWork;

	public  GirlState		NowGirlState
	{
		get{ return m_nowState; }
		// Writing the same state again also restarts its motion. Two writes in one frame leave
		// only the last one for Update to start.
		set{ 
			m_girlState = value;
			m_nowState = value;
			if( m_runTimeWork != null )
			{
				StopCoroutine( m_runTimeWork );
				m_runTimeWork = null;
			}
		}
	}

	void OnDestroy()
	{
		// Stops the stored motion so it cannot keep touching scene objects after this component is
		// gone.
		if( m_runTimeWork != null )
		{
			StopCoroutine( m_runTimeWork );
			m_runTimeWork = null;
		}
	}

	// Use this for initialization
	void Start ()
	{
		m_girlState			= GirlState.None;
		m_nowState			= GirlState.None;
		m_girlObject		= GameObject.FindGameObjectWithTag( "Girl_M" );
		m_girlAnimator		= m_girlObject.GetComponent<GirlAnimator>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Only the request made since the last frame is handled. Every case starts exactly one
		// coroutine.
		switch( m_girlState )
		{
		case GirlState.None:		break;
		// 停止
		case GirlState.Wait:
			startMotionCoroutine( girlWait() );
			break;

		// 固定位置への移動
		case GirlState.Move_Fixed:
			startMotionCoroutine( girlMove( GIRL_FIXED_POSITION, GIRL_FIXED_ROTATION, GirlState.Wait ) );
			break;

		// お祈りのために移動
		case GirlState.Move_Pray:
			startMotionCoroutine( girlMove( GIRL_PRAY_POSITION, GIRL_PRAY_ROTATION, GirlState.Pray ) );
			break;
		// お祈り
		case GirlState.Pray:
			startMotionCoroutine( girlPray() );
			break;
			
		// ワープ
		case GirlState.Warp_Smoke:
			startMotionCoroutine( girlSmoke() );
			break;
		// たち寝モーション
		case GirlState.StandSleep:
			startMotionCoroutine( girlStandSleep() );
			break;
		//孤独モーション
		case GirlState.Lonely:
			// Arguments are clip name, start offset, clip length, whether it may repeat, emotion
			// number (-1 for none) and emotion delay. See girlOneAnimation for how they are used.
			startMotionCoroutine( girlOneAnimation( "Lonely", 0f, 4.5f, true, 5, 0f ) );
			break;
		//探すモーション2
		case GirlState.Search02:
			startMotionCoroutine( girlOneAnimation( "Search_01", 0.6f, 3.333f, true, 3, 0f ) );
			break;
		//ほめられてテレモーション
		case GirlState.Hore01:
			startMotionCoroutine( girlOneAnimation( "Hore_01", 0f, 4.667f, false, 1, 3f  ) );
			break;
		//なぜほめられているのかモーション
		case GirlState.Hore02:
			startMotionCoroutine( girlOneAnimation( "Hore_02", 0f, 5f, false, 1, 3f ) );
			break;
		//プレゼントもらってうれしいよモーション
		case GirlState.Present:
			startMotionCoroutine( girlOneAnimation( "Present", 0f, 4.5f, false, -1, 0f ) );
			break;
		//ねるモーン
		case GirlState.Sleep_Smoke:
			startMotionCoroutine( girlSleepSmoke() );
			break;
		//秘術発動
		case GirlState.Ninpo01:
			startMotionCoroutine( girlNinpo01() );
			break;

		case GirlState.Shuriken01:
			// Number of shuriken thrown: 1 gives the single gacha throw, 20 gives the rapid
			// barrage.
			startMotionCoroutine( girlShuriken( 1 ) );
			break;
		case GirlState.Shuriken02:
			startMotionCoroutine( girlShuriken( 20 ) );
			break;

		case GirlState.Move_Weapon01:
			startMotionCoroutine( girlMove( GIRL_SEACH_POSITION, GIRL_SEACH_ROTATION, GirlState.Weapon_Search01 ) );
			break;
		case GirlState.Move_Weapon02:
			startMotionCoroutine( girlMove( GIRL_SEACH_POSITION, GIRL_SEACH_ROTATION, GirlState.Weapon_Search02 ) );
			break;

		case GirlState.Weapon_Search01:
			startMotionCoroutine( girlSearch( 0 ) );
			break;
		case GirlState.Weapon_Search02:
			startMotionCoroutine( girlSearch( 1 ) );
			break;

		case GirlState.Silence:
			startMotionCoroutine( girlOneAnimation( "Idle", 0f, 4f, false, 0, 0f ) );
			break;
		case GirlState.Attack:
			startMotionCoroutine( continuousAttack() );
			break;

		}
		// Clearing the request here keeps the same coroutine from being started again on every
		// frame.
		if( m_girlState != GirlMotion.GirlState.None ) m_girlState = GirlMotion.GirlState.None;
	}

// 待機
	IEnumerator girlWait()
	{
		
		// Resets speed and hand trail as well, because shuriken and attack motions change them.
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );
		m_girlAnimator.changeHandTrailEnable ( false );
		m_girlAnimator.changeBodyAnimationSpeed( 1f );
		m_girlAnimator.changeHeadAnimationSpeed( 1f );
		
		yield return new WaitForSeconds( GIRL_WAIT_SECOND );
		
		// Ends without requesting a new state, so the girl stays in Wait until something outside
		// changes it.
		m_runTimeWork = null;
	}

// 引数の場所へ移動
	IEnumerator girlMove( Vector3 endPos, Vector3 endRot, GirlState afterState )
	{
		m_girlAnimator.changeBodyAnimation ( "Walk", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );

		// With the normal 2 s move this gives 0.2 s, used both for turning toward the target at
		// the start and for turning to endRot at the end.
		float rotSecond = m_moveSecond / 10f;

		// 移動させる際は引数で指定した値に移動
		Vector3 startPos		= m_girlObject.transform.localPosition;
		Vector3 relativePos		= endPos - startPos;
		Quaternion nowRot		= m_girlObject.transform.localRotation;
		// Faces along the straight path from the current spot to the target.
		Quaternion nextRot		= Quaternion.LookRotation( relativePos );

		// 擬似的に足の音
		float seSecond			= m_moveSecond / 6f;
		// The step sound plays each time elapsed time passes seCount × seSecond. For a 2 s move,
		// seSecond is about 0.333 s, so there are about six steps.
		int seCount				= 0;

		
		// 移動開始
		float tNow					= Time.time;
		// Position blends linearly over m_moveSecond. Rotation uses rotRate, which passes 1 after
		// rotSecond; Quaternion.Lerp clamps it, so the turn finishes early and then holds.
		while ( Time.time - tNow < m_moveSecond )
		{
			float rate = ( Time.time - tNow ) / m_moveSecond;
			float rotRate = ( Time.time - tNow ) / rotSecond;
		
			m_girlObject.transform.localPosition	= Vector3.Lerp( startPos, endPos, rate );
			m_girlShadow.transform.localPosition	= m_girlObject.transform.localPosition + new Vector3( 0f, SHADOW_OFFSET_Y, 0f );
			m_girlObject.transform.localRotation	= Quaternion.Lerp( nowRot, nextRot, rotRate );

			if( (Time.time - tNow) > seCount * seSecond )
			{
				seCount++;
				Singleton<SoundPlayer>.instance.playSE( "Foot" );
			}
			
			yield return null; // 次のフレームまで待機
		}
		
		// 上記のままだとわずかにずれてしまっているので値を強制で代入
		m_girlObject.transform.localPosition	= endPos;
		// Snaps exactly to the target. This exact value is what girlPray and girlShuriken later
		// compare with GIRL_FIXED_POSITION.
		m_girlObject.transform.localRotation	= nextRot;
		m_girlShadow.transform.localPosition	= endPos + new Vector3( 0f, SHADOW_OFFSET_Y, 0f );

		// 向きを戻す
		tNow					= Time.time;
		// A second, short turn from the walking direction to the facing requested by the caller.
		while ( Time.time - tNow < rotSecond )
		{
			float rate = ( Time.time - tNow ) / rotSecond;

			m_girlObject.transform.localRotation = Quaternion.Lerp( nextRot, Quaternion.Euler( endRot ), rate );
			
			yield return null; // 次のフレームまで待機
		}
		m_girlObject.transform.localRotation	= Quaternion.Euler( endRot );

		// モーション変更
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.2f );
		yield return new WaitForSeconds( GIRL_MOVE_DELAY );
		
		// Queues the next motion. Update starts it on a later frame.
		NowGirlState = afterState;
	}

// お祈り
	IEnumerator girlPray()
	{
		// モーション変更
		m_girlAnimator.changeBodyAnimation ( "Pray_01", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Pray", 0.2f );

		// 手をたたく効果音

		float nowCount = 0f;
		// Follows the body clip's own time instead of the clock. Claps sound when it passes 0.9
		// and 1.9; nowCount < 2 limits the claps to two.
		while( m_girlAnimator.BodyTime[0] < 3f )
		{
			if( m_girlAnimator.BodyTime[0] > 0.9f + nowCount * 1f && nowCount < 2f )
			{
				nowCount++;
				Singleton<SoundPlayer>.instance.playSE( "Hand" );
			}
			yield return null;
		}

		// モーション変更とエフェクト再生
		m_girlAnimator.changeBodyAnimation ( "Pray_02", 0.2f );
		// The head layer is paused while the emotion plays, then restarted before it goes back to
		// Idle.
		m_girlAnimator.stopHeadAnimation();
		// Emotion 0 lasts exactly as long as the wait that follows.
		m_girlEmotion.playEmotion( 0, GIRL_PRAY_SECOND, true );
		
		yield return new WaitForSeconds( GIRL_PRAY_SECOND );

		// モーション変更とエフェクト消去
		m_girlAnimator.changeBodyAnimation ( "Pray_03", 0.2f );
		m_girlAnimator.restartHeadAnimation();
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );
		
		yield return new WaitForSeconds( 2.3f );

		// モーション変更
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.2f );

		yield return new WaitForSeconds( MOTION_END_DELAY );

		// 固定位置にいたらWaitにする。
		if( m_girlObject.transform.localPosition == GIRL_FIXED_POSITION )	NowGirlState = GirlState.Wait;
		else
		{
			// When away from the fixed spot, she walks back at normal speed, and that walk ends in
			// Wait.
			NowGirlState = GirlState.Move_Fixed;
			m_moveSecond = GIRL_MOVE_NORMAL;
		}
	}

// 武器を探す動作
	IEnumerator girlSearch( int pattern )
	{
		// モーション変更
		m_girlAnimator.changeBodyAnimation ( "Seach_02", 0.2f );
		// エモーション変更
		m_girlEmotion.playEmotion( 4, 2f, false );

		// After the 8 s search, the pattern picks the shuriken motion. Any pattern other than 0 or
		// 1 requests nothing.
		yield return new WaitForSeconds( 8f );

		m_girlAnimator.playBodyAnimation( "Idle" );

		yield return new WaitForSeconds( MOTION_END_DELAY );

		switch( pattern )
		{
		case 0: NowGirlState = GirlState.Shuriken01; break;
		case 1: NowGirlState = GirlState.Shuriken02; break;
		}
	}

// 煙とともにNinjaGirl移動
	IEnumerator girlSmoke()
	{
		// モーション変更
		m_girlAnimator.changeBodyAnimation ( "Attack_Idle", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );

		yield return new WaitForSeconds( 1f );

		// 投げる前
		m_girlAnimator.changeBodyAnimation ( "Attack_01", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Attack", 0.1f );
		Singleton<SoundPlayer>.instance.playVoice( "Cut01" );

		yield return new WaitForSeconds( 0.35f );

		// 見えないボールを投げて煙を出す
		GameObject ballObj = Instantiate( Resources.Load( "Batting/Ball_02" ) ) as GameObject;
		ballObj.transform.localPosition = BALL_START_POS;
		ballObj.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
		Singleton<SoundPlayer>.instance.playSE( "Air_Cut" );

		float tNow					= Time.time;
		while ( Time.time - tNow < BALL_MOVE_SECOND )
		{
			float rate = ( Time.time - tNow ) / BALL_MOVE_SECOND;
			ballObj.transform.localPosition = Vector3.Lerp( BALL_START_POS, BALL_END_POS, rate );
			
			yield return null; // 次のフレームまで待機
		}

		Destroy( ballObj );

		// This smoke is kept until after the warp and destroyed explicitly, unlike in
		// girlSleepSmoke.
		GameObject smokeObj = Instantiate( Resources.Load( "Effect/Eff_Smoke01" ) ) as GameObject;
		ParticleSystem pSys = smokeObj.particleSystem;
		pSys.Play();
		Singleton<SoundPlayer>.instance.playSE( "Smoke" );

		yield return new WaitForSeconds( 1f );
		
		// 立ち止まりモーション
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.1f );

		// ワープ
		m_girlObject.transform.localPosition	= GIRL_WARP_POSITION;
		m_girlShadow.transform.localPosition	= GIRL_WARP_POSITION + new Vector3( 0f, SHADOW_OFFSET_Y, 0f );
		
		yield return new WaitForSeconds( WARP_END_DELAY );

		Destroy( smokeObj );

		m_girlEmotion.playEmotion( 4, 2.5f, false );

		m_moveSecond = GIRL_MOVE_NORMAL;
		// After warping, she walks back to the fixed spot.
		NowGirlState = GirlState.Move_Fixed;
	}

	// 寝てから煙とともにNinjaGirl移動
	IEnumerator girlSleepSmoke()
	{
		// モーション変更
		m_girlAnimator.changeBodyAnimation ( "Attack_Idle", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );
		
		yield return new WaitForSeconds( 1f );

		// 投げる前
		m_girlAnimator.changeBodyAnimation ( "Attack_01", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Attack", 0.1f );
		Singleton<SoundPlayer>.instance.playVoice( "Cut02" );

		yield return new WaitForSeconds( 0.35f );

		// 見えないボールを投げて煙を出す
		GameObject ballObj = Instantiate( Resources.Load( "Batting/Ball_02" ) ) as GameObject;
		ballObj.transform.localPosition = BALL_START_POS;
		ballObj.transform.localScale = new Vector3( 0.5f, 0.5f, 0.5f );
		Singleton<SoundPlayer>.instance.playSE( "Air_Cut" );

		float tNow					= Time.time;
		while ( Time.time - tNow < BALL_MOVE_SECOND )
		{
			float rate = ( Time.time - tNow ) / BALL_MOVE_SECOND;
			ballObj.transform.localPosition = Vector3.Lerp( BALL_START_POS, BALL_END_POS, rate );
			
			yield return null; // 次のフレームまで待機
		}

		Destroy( ballObj );

		// Here the smoke destroys itself once its particle duration ends.
		GameObject smokeObj = Instantiate( Resources.Load( "Effect/Eff_Smoke02" ) ) as GameObject;
		ParticleSystem pSys = smokeObj.particleSystem;
		pSys.Play();
		Destroy( smokeObj, pSys.duration );
		Singleton<SoundPlayer>.instance.playSE( "Smoke" );

		yield return new WaitForSeconds( 1f );
		
		// 立ち止まりモーション
		m_girlAnimator.changeBodyAnimation ( "StandSleep_02", 0.5f );
		m_girlAnimator.changeHeadAnimation ( "StandSleep_02", 0.5f );
		// The 11 s emotion ends inside the 13 s wait that follows.
		m_girlEmotion.playEmotion( 0, 10f + 1f, true );
		
		yield return new WaitForSeconds( 10f + 3f );

		m_girlAnimator.changeBodyAnimation ( "StandSleep_03", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "StandSleep_03", 0.1f );
		
		// Random.Range with ints excludes the upper bound, so sleep lasts 10, 20, 30 or 40 s. The
		// sleep emotion is given the same length.
		float sleepSecond		= Random.Range( 1, 5 ) * 10f;
		m_girlEmotion.playEmotion( 6, sleepSecond, true );		// 寝てる間は持続
		yield return new WaitForSeconds( sleepSecond );
		
		m_girlAnimator.changeBodyAnimation ( "StandSleep_04", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "StandSleep_04", 0.1f );
		
		yield return new WaitForSeconds( 5f );
		
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.1f );
		
		// This variant never warps; she wakes where she already stands.
		NowGirlState = GirlState.Wait;
	}

	// たち寝モーション
	IEnumerator girlStandSleep()
	{
		// 立ち止まりモーション
		m_girlAnimator.changeBodyAnimation ( "StandSleep_01", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "StandSleep_01", 0.1f );

		yield return new WaitForSeconds( 3.333f );

		// A coin flip: on 1 she returns straight to Idle and Wait, on 0 she falls asleep.
		if( Random.Range( 0, 2 ) != 0 )
		{
			m_girlAnimator.changeBodyAnimation ( "Idle", 0.1f );
			m_girlAnimator.changeHeadAnimation ( "Idle", 0.1f );
			NowGirlState = GirlMotion.GirlState.Wait;
			yield break;
		}
		else
		{
			m_girlAnimator.changeBodyAnimation ( "StandSleep_02", 0.1f );
			m_girlAnimator.changeHeadAnimation ( "StandSleep_02", 0.1f );
			
			yield return new WaitForSeconds( 10f + 3f ); // エモーション分
			
			m_girlAnimator.changeBodyAnimation ( "StandSleep_03", 0.1f );
			m_girlAnimator.changeHeadAnimation ( "StandSleep_03", 0.1f );
		
			float tNow					= Time.time;
			bool wakeUp		= false;
			// Sleeps in 10 s blocks with a 50 % chance of waking after each, so at least 10 s and
			// on average 20 s.
			while( !wakeUp )
			{
				while ( Time.time - tNow < 10f )
				{
					yield return null; // 次のフレームまで待機
				}

				wakeUp	= Random.Range( 0, 2 ) != 0;
				tNow		= Time.time;
			}
			
			m_girlAnimator.changeBodyAnimation ( "StandSleep_04", 0.1f );
			m_girlAnimator.changeHeadAnimation ( "StandSleep_04", 0.1f );
		}
		// Reached only from the sleeping branch.
		yield return new WaitForSeconds( 5f );
		
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.1f );
		
		NowGirlState = GirlState.Wait;
	}

	// 秘術発動
	IEnumerator girlNinpo01()
	{
		// 立ち止まりモーション
		m_girlAnimator.changeBodyAnimation ( "Pray_02", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Taki_01", 0.1f );
		m_girlEmotion.playEmotion( 0, 3f, true );

		yield return new WaitForSeconds( 4f );

		// One chance in three, the secret art fails: emotion 5 plays and no tornado appears.
		if( Random.Range( 0, 3 )  == 0 )
		{
			m_girlEmotion.playEmotion( 5, 1f, false );

			m_girlAnimator.changeBodyAnimation ( "Idle", 0.1f );
			m_girlAnimator.changeHeadAnimation ( "Idle", 0.1f );
		}
		else
		{
			GameObject tornadoObj = Instantiate( Resources.Load( "Effect/Eff_Tornado1b" ) ) as GameObject;
			tornadoObj.transform.localPosition = m_girlObject.transform.localPosition;

			ParticleSystem[] pSyss = tornadoObj.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem pSys in pSyss ) pSys.Play();
			Singleton<SoundPlayer>.instance.playSE( "Tornado" );

			float tNow					= Time.time;

			// Room part flags decide which scenery reacts: flag 0 spins the sakura object and flag
			// 8 stops the fire's emitters.
			bool sakuraFlg = SaveData.loadPartsFlg( RoomManager.TypeNo, 0 ) == 1;
			bool fireFlg = SaveData.loadPartsFlg( RoomManager.TypeNo, 8 ) == 1;

			Quaternion oldRot = m_sakuraObject.transform.localRotation;
			while ( Time.time - tNow < 2f )
			{
				float rate = ( Time.time - tNow ) / 2f;
				if( sakuraFlg )
				{
					// Blends to 1800° about Y, which is five full turns in 2 s. It starts from
					// zero instead of the old rotation, which is put back afterwards.
					m_sakuraObject.transform.localRotation	= Quaternion.Euler( Vector3.Lerp( Vector3.zero, new Vector3( 0f, 1800f, 0f ), rate ) );
				}

				if( fireFlg )
				{
					ParticleEmitter[] PEmids = m_fireObject.GetComponentsInChildren<ParticleEmitter>();
					foreach( ParticleEmitter pEmi in PEmids ) pEmi.emit = false;
					// Clearing the flag makes the emitters switch off only once, on the first
					// frame.
					fireFlg = false;
				}
				
				yield return null; // 次のフレームまで待機
			}

			if( sakuraFlg )
			{
				m_sakuraObject.transform.localRotation	= oldRot;
			}

			// 投げる前
			m_girlAnimator.changeBodyAnimation	( "Attack_01", 0.01f );
			m_girlAnimator.changeHeadAnimation	( "Attack", 0.011f );
			Singleton<SoundPlayer>.instance.playSE( "Air_Cut" );

			yield return new WaitForSeconds( 0.35f );
			
			// Stops the tornado particles but keeps the object for 1 s before destroying it.
			foreach( ParticleSystem pSys in tornadoObj.GetComponentsInChildren<ParticleSystem>() ) pSys.Stop();
			
			yield return new WaitForSeconds( 1f );
			
			Destroy( tornadoObj );
			
			m_girlEmotion.playEmotion( 4, 1f, false );
			
			m_girlAnimator.changeBodyAnimation ( "Idle", 0.5f );
			m_girlAnimator.changeHeadAnimation ( "Idle", 0.5f );
		}

		NowGirlState = GirlState.Wait;
	}

	// 手裏剣と手裏剣のガチャを出現させる
	IEnumerator girlShuriken( int shurikenNum )
	{
		// 立ち止まりモーション
		m_girlAnimator.changeBodyAnimation ( "Idle", 0.5f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.5f );

		m_girlEmotion.playEmotion( 0, 1f, false );

		yield return new WaitForSeconds( 2f );

		// 歩きモーション
		m_girlAnimator.changeBodyAnimation ( "Walk", 0.5f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.5f );
		// Saved so she can turn back to this facing after the throw, if she is at the fixed spot.
		Quaternion oldRot = m_girlObject.transform.localRotation;
		float tNow					= Time.time;
		while ( Time.time - tNow < 0.5f )
		{
			float rate = ( Time.time - tNow ) / 0.5f;
		
			m_girlObject.transform.localRotation	= Quaternion.Lerp( oldRot, Quaternion.Euler( 0f, -90f, 0f ), rate );
			
			yield return null; // 次のフレームまで待機
		}

		// 影忍者Girl登場
		m_girlAnimator.changeBodyAnimation ( "Attack_Idle", 0.2f );
		yield return new WaitForSeconds( 0.5f * 0.5f );

		Singleton<SoundPlayer>.instance.playSE( "Door_Open" );

		// Empty container for the ninja quad and every shuriken, so a single Destroy removes them
		// all.
		GameObject parentObj = new GameObject( "NinjaShuriken" );

		// 影忍者用のランダム値
		int nType		= Random.Range( 1, 6 );
		
		GameObject ninjaObj = Instantiate( Resources.Load( "Quad/NinjaQuad0" + nType ) ) as GameObject;
		ninjaObj.transform.parent				= parentObj.transform;
		
		tNow					= Time.time;
		while ( Time.time - tNow < 0.5f * 0.5f )
		{
			float rate = ( Time.time - tNow ) / ( 0.5f * 0.5f );
			
			m_fusumaObject.transform.localPosition	= Vector3.Lerp( Vector3.zero, new Vector3( 0f, 0f, 11f ), rate );
			
			yield return null; // 次のフレームまで待機
		}

		// Triple body speed during the throws. It is restored to 1 after the scene.
		m_girlAnimator.changeBodyAnimationSpeed( 3f );
		m_girlAnimator.changeHandTrailEnable ( true );
		m_girlAnimator.changeHeadAnimation ( "Attack", 0.1f );

		// 「ガチャ」か「乱打」か
		for( int i = 0; i < shurikenNum; i++ )
		{
			// Alternates Attack_01 and Attack_02 for i = 0, 1, 2 and so on. Each throw takes 0.075
			// s, so 20 throws take about 1.5 s.
			string animName	= "Attack_0" + ( i % 2 + 1 );
			m_girlAnimator.changeBodyAnimation		( animName, 0.1f );
			
			yield return new WaitForSeconds( 0.075f );
			
			// 手裏剣Quad
			
			GameObject shObj = Instantiate( Resources.Load( "Quad/Shuriken" ) ) as GameObject;
			shObj.transform.parent = parentObj.transform;
			
			GameObject rightObj = GameObject.FindGameObjectWithTag( "Chop_Trail" );
			// Starts at the world position of the object tagged "Chop_Trail". The new parent was
			// created at the origin, so world and local coordinates match here.
			shObj.transform.localPosition			= rightObj.transform.position;
			shObj.transform.localRotation			= Quaternion.Euler( 0f, -180f, 0f );
			Singleton<SoundPlayer>.instance.playSE( "Shuriken01" );
			
			// ランダムな到達位置
			Vector3 endPos = ninjaObj.transform.localPosition + new Vector3( 1f, Random.Range( -3, 4 ), Random.Range( -1, 2 ) );
			TweenPosition twp		= TweenPosition.Begin( shObj, 0.15f, endPos );

			// When each 0.15 s tween finishes, shurikenHitSE is called on this object to play the
			// hit sound.
			twp.eventReceiver	= gameObject;
			twp.callWhenFinished	= "shurikenHitSE";
		}

		yield return new WaitForSeconds( 0.5f );
		
		// たてのガンたんして差し込む
		Singleton<SoundPlayer>.instance.playSE( "Gatan" );
		
		Vector3 ninjaRotPos = ninjaObj.transform.localPosition;
		tNow					= Time.time;
		while ( Time.time - tNow < 0.5f * 0.5f )
		{
			// Turns the whole container 4° per frame about Z around a point 7 units below the
			// ninja. The total angle therefore depends on frame rate, for example about 60° at 60
			// fps over 0.25 s.
			parentObj.transform.RotateAround( ninjaRotPos - new Vector3( 0f, 7f, 0f ), Vector3.forward, 4f );

			yield return null; // 次のフレームまで待機
		}
		
		Singleton<SoundPlayer>.instance.playSE( "Door_Close" );
		
		tNow					= Time.time;
		while ( Time.time - tNow < 0.5f * 0.5f )
		{
			float rate = ( Time.time - tNow ) / ( 0.5f * 0.5f );
			
			m_fusumaObject.transform.localPosition	= Vector3.Lerp( new Vector3( 0f, 0f, 11f ), Vector3.zero, rate );
			
			yield return null; // 次のフレームまで待機
		}
		
		Destroy( parentObj );

		m_girlAnimator.changeHandTrailEnable ( false );
		
		m_girlAnimator.changeBodyAnimationSpeed( 1f );
		
		// At the fixed spot she turns back to her saved facing and waits. Otherwise she walks back
		// to it at normal speed.
		if( m_girlObject.transform.localPosition == GIRL_FIXED_POSITION )
		{
			// 歩きモーション
			m_girlAnimator.changeBodyAnimation ( "Walk", 0.5f );

			Quaternion nowRot = m_girlObject.transform.localRotation;
			tNow					= Time.time;
			while ( Time.time - tNow < 0.5f )
			{
				float rate = ( Time.time - tNow ) / 0.5f;
			
				m_girlObject.transform.localRotation	= Quaternion.Lerp( nowRot, oldRot, rate );
			
				yield return null; // 次のフレームまで待機
			}
			
			NowGirlState = GirlState.Wait;
			
			m_girlAnimator.changeBodyAnimation ( "Idle", 1f );
			m_girlAnimator.changeHeadAnimation ( "Idle", 1f );
			
			m_girlEmotion.playEmotion( 4, 1f, false );
		}
		else 
		{
			NowGirlState = GirlState.Move_Fixed;
			m_moveSecond = GIRL_MOVE_NORMAL;
			
			m_girlEmotion.playEmotion( 4, 2f, false );
		}
	}
	
	// ShurikenQuad用のAE
	void shurikenHitSE()
	{
		Singleton<SoundPlayer>.instance.playSE( "Shuriken02" );
	}

	// 連続攻撃モーション
	IEnumerator continuousAttack()
	{
		m_girlAnimator.changeBodyAnimation ( "Attack_Idle", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );

		yield return new WaitForSeconds( 1.2f );
		
		// The two sword swings run at 1.5× speed and the running attack at 0.8×. Both are reset to
		// 1 before the closing pose, so later motions start at normal speed.
		m_girlAnimator.changeBodyAnimationSpeed( 1.5f );
		m_girlAnimator.changeHeadAnimationSpeed( 1.5f );
		m_girlAnimator.changeHandTrailEnable ( true );
		
		m_girlAnimator.changeBodyAnimation ( "Attack_01", 0.1f );
		m_girlAnimator.changeHeadAnimation ( "Attack", 0.1f );

		// Cached once because the sequence below makes many sound calls.
		SoundPlayer sp = Singleton<SoundPlayer>.instance;

		yield return new WaitForSeconds( 0.1f );
		sp.playVoice( "Cut01" );
		sp.playSE( "Air_Cut" );

		yield return new WaitForSeconds( 0.3f );
		
		m_girlAnimator.changeBodyAnimation ( "Attack_02", 0.1f );

		yield return new WaitForSeconds( 0.1f );
		sp.playVoice( "Cut02" );
		sp.playSE( "Air_Cut" );
		
		yield return new WaitForSeconds( 0.3f );
		
		m_girlAnimator.changeBodyAnimationSpeed( 0.8f );
		m_girlAnimator.changeHeadAnimationSpeed( 0.8f );
		
		m_girlAnimator.changeBodyAnimation ( "Run_Attack_02", 0.2f );
		sp.playVoice( "Cut03" );
		sp.playSE( "Foot" );
		
		yield return new WaitForSeconds( 0.3f );
		sp.playSE( "Air_Cut" );
		
		yield return new WaitForSeconds( 0.4f );
		sp.playSE( "Foot" );
		
		m_girlAnimator.changeBodyAnimationSpeed( 1f );
		m_girlAnimator.changeHeadAnimationSpeed( 1f );
		m_girlAnimator.changeHandTrailEnable ( false );
		
		m_girlAnimator.changeBodyAnimation ( "Attack_Idle", 0.2f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );

		yield return new WaitForSeconds( 1.2f );

		m_girlAnimator.changeBodyAnimation ( "Idle", 0.5f );
		m_girlAnimator.changeHeadAnimation ( "Idle", 0.5f );

		// The fixed waits add up to about 3.9 s before the girl returns to Wait.
		NowGirlState = GirlState.Wait;
	}

	/// <summary>
	/// Plays a single clip on body and head, possibly repeated, with an optional emotion, then
	/// returns to Wait.
	/// </summary>
	IEnumerator girlOneAnimation( string idleName, float startTime, float length, bool loop, int emNo, float emDelay )
	{
		m_girlAnimator.changeBodyAnimation ( idleName, 0.2f );
		m_girlAnimator.changeHeadAnimation ( idleName, 0.2f );
		

		// Counts repeats as a coin-flip series: at least 1, and 1 whenever loop is false. With
		// loop true, 2 or more repeats happen half the time.
		int loopNum = 0;
		bool isEnd = false;
		while( !isEnd )
		{
			loopNum++;
			isEnd = Random.Range( 0, 2 ) != 0 || !loop;
		}
		
		float tNow					= Time.time;
		
		// startTime shortens the run. For example, Search02 with loopNum 1 lasts 3.333 − 0.6 =
		// 2.733 s, and Lonely with loopNum 2 lasts 9 s.
		while ( Time.time + startTime - tNow < length * loopNum )
		{
			
			// Fires once, after emDelay has passed. Its length ends 1 s before the run does; for
			// Hore01 that is 4.667 − 1 − 3 = 0.667 s. An emNo of -1 means no emotion.
			if( Time.time + startTime - tNow > emDelay && emNo != -1 )
			{
				m_girlEmotion.playEmotion( emNo, length * loopNum - 1f - emDelay, true );
				emNo = -1;
			}
			
			yield return null; // 次のフレームまで待機
		}
		
		// Switches to Idle only if this clip is still playing, so a clip started by something else
		// is not overridden.
		if( m_girlAnimator.checkBodyAnimationIsPlaying( idleName ) )
		{
			m_girlAnimator.changeBodyAnimation ( "Idle", 0.2f );
			m_girlAnimator.changeHeadAnimation ( "Idle", 0.2f );
		}

		NowGirlState = GirlState.Wait;
	}


// コルーチン開始
	void startMotionCoroutine( IEnumerator motionCoroutine )
	{
		// The previous coroutine is not stopped here. The NowGirlState setter has already stopped
		// it when the request was made.
		m_runTimeWork = motionCoroutine;
		StartCoroutine( m_runTimeWork );
	}
}
