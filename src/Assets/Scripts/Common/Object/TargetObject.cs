/*
 * Shows a stage's target counter as current / goal with a stage icon beside it, and flies icon
 * sprites from a point into that counter. Start builds everything only when StageNo is not -1, so
 * StageNo and TargetMax must be assigned before it runs. The owner must call updateIcon and
 * updateTargetEffect every frame. updateIcon cross-fades the icons on stages that have several.
 * updateTargetEffect moves pooled effect sprites along a half circle into icon 0, and as each one
 * lands it calls addTargetNum to raise the count. ClearFlg reports when the count reaches the
 * goal.
 */
using UnityEngine;

//-----------------------------------------------------
// 的
//-----------------------------------------------------
public class TargetObject : SpriteObject
{
	//--- private ------------------------------
	
	/// <summary>
	/// 各ステージでのアイコンの数
	/// </summary>
	private int[] ICON_MAX = {1,1,1,5,4,1,1,1,7,1,1,1};
	
	/// <summary>
	/// 的の出る演出で出すオブジェクトの最大数
	/// </summary>
	private const int TARGET_EFF_NUM = 100;
	
	/// <summary>
	/// アイコンの大きさ
	/// </summary>
	private const float ICON_SIZE = 40f;
	
	/// <summary>
	/// アイコンがフェードで切り替わるときにかかる時間
	/// </summary>
	private const float ICON_FADE_DIFF = 1f;
	
	/// <summary>
	/// Depthの始点
	/// </summary>
	private int m_startDepth = 2020;
	
	/// <summary>
	/// 的の最大数
	/// </summary>
	private GameObject m_targetMaxObject;
	
	/// <summary>
	/// スラッシュ
	/// </summary>
	private GameObject m_slashObject;
	
	/// <summary>
	/// 的の数
	/// </summary>
	private GameObject m_targetNumObject;
	
	/// <summary>
	/// 的のアイコン
	/// </summary>
	private GameObject[] m_iconObjects;
	
	/// <summary>
	/// 的の最大数
	/// </summary>
	private int m_targetMax;
	
	/// <summary>
	/// ステージ番号
	/// </summary>
	private int m_stageNo = -1;

	/// <summary>
	/// 的の合計数
	/// </summary>
	private int m_targetCnt;
	
	/// <summary>
	/// アイコン切り替え中か
	/// </summary>
	private bool m_changeFlg;
	
	/// <summary>
	/// 切り替えるアイコンの番号
	/// </summary>
	private int m_changeNo;
	
	/// <summary>
	/// アイコン切り替えの時間カウント
	/// </summary>
	private float m_changeCnt;
	
	/// <summary>
	/// 的の出る演出で出すオブジェクトの実体
	/// </summary>
	private TargetEffect[] m_targetEffect;

	//--- method -------------------------------
	
	/// <summary>
	/// 的作成
	/// </summary>
	void Start ()
	{
		if( m_stageNo != -1 ){
			
			// スラッシュ
			m_slashObject = new GameObject();
			createObjectSprite( m_slashObject, "SlashObject", "br_slash", m_startDepth++ );
			m_slashObject.transform.parent = gameObject.transform;
			m_slashObject.transform.localPosition = Vector3.zero;
			m_slashObject.transform.localScale = new Vector3( 26f, 41f, 1f );
		
			// 目標の数
			m_targetMaxObject = new GameObject( "TargetMax" );
			PointSprite ps = m_targetMaxObject.AddComponent<PointSprite>();
			ps.m_pointNum = m_targetMax;

			// 目標の数の桁の長さ
			int placeNum = m_targetMax.ToString().Length;
			ps.m_placeNum = placeNum;
			ps.m_startDepth = m_startDepth++;
			ps.m_sceneAtlas = m_sceneAtlas;
			ps.appSpritePoint();
			
			m_targetMaxObject.transform.parent = gameObject.transform;
			m_targetMaxObject.transform.localPosition = new Vector3( placeNum * 26, 0f, 0f );
			m_targetMaxObject.transform.localScale = Vector3.one;
			
			
			// 現在の的の数
			m_targetNumObject = new GameObject( "TargetNum" );
			ps = m_targetNumObject.AddComponent<PointSprite>();
			ps.m_pointNum = 0;
			ps.m_placeNum = placeNum;
			ps.m_startDepth = m_startDepth++;
			ps.m_sceneAtlas = m_sceneAtlas;
			ps.appSpritePoint();
			
			m_targetNumObject.transform.parent = gameObject.transform;
			m_targetNumObject.transform.localPosition = new Vector3( -26f, 0f, 0f );
			m_targetNumObject.transform.localScale = Vector3.one;
			
			
			// 的のアイコン
			m_iconObjects = new GameObject[ICON_MAX[m_stageNo]];
			for( int i = 0; i < ICON_MAX[m_stageNo]; i++ ){
				m_iconObjects[i] = new GameObject();
				string sprName = "st"+(m_stageNo+1).ToString().PadLeft(2,'0')+"_icon_0"+(i+1);
				UISprite spr = createObjectSprite( m_iconObjects[i], "IconObject0"+(i+1), sprName, m_startDepth++ );
				
				// 位置やスケールなど
				m_iconObjects[i].transform.parent = gameObject.transform;
				// This evaluates to -(placeNum*26) - 40, which is -92 for two digits and puts the
				// icon left of the current count. Every icon gets this same spot, so the icons
				// overlap.
				m_iconObjects[i].transform.localPosition = new Vector3( -placeNum * 26 * 1-ICON_SIZE, 0f, 0f );
				m_iconObjects[i].transform.localScale = new Vector3( ICON_SIZE, ICON_SIZE, 1f );
				
				// When there are several icons, all of them start hidden and only icon 0 fades in;
				// the rest follow through changeIcon and updateIcon. A single icon stays fully
				// visible and never animates.
				if( ICON_MAX[m_stageNo] > 1 ){
					// 最初は透明
					spr.alpha = 0f;
					if( i == 0 ){
						setIconAnimation( m_iconObjects[i] );
					}
				}
			}

			// 的エフェクトの親
			GameObject targetEffParent = new GameObject( "TargetEffParent" );
			targetEffParent.transform.parent = gameObject.transform;
			targetEffParent.transform.localPosition = Vector3.zero;
			targetEffParent.transform.localScale = Vector3.one;

			// エフェクトで使用するオブジェクトを準備
			m_targetEffect = new TargetEffect[TARGET_EFF_NUM];
			for( int i = 0; i < TARGET_EFF_NUM; i++ ){
				m_targetEffect[i] = new TargetEffect();
				m_targetEffect[i].obj = new GameObject();
				createObjectSprite( m_targetEffect[i].obj, "TargetEff", 
					"st"+(m_stageNo+1).ToString().PadLeft(2,'0')+"_icon_01", m_startDepth++ );
				m_targetEffect[i].obj.transform.parent = targetEffParent.transform;
				m_targetEffect[i].obj.SetActive( false );
			}
		}
	}
	
	
	/// <summary>
	/// 的のアイコン更新
	/// </summary>
	public void updateIcon()
	{
		// Runs only after changeIcon has set the flag. After a 1 s hold it fades in icon
		// m_changeNo and fades back the icon before it, wrapping from 0 to the last. With 5 icons
		// and m_changeNo at 0, icon 4 is the one that fades out.
		if( m_changeFlg ){
			m_changeCnt += Time.deltaTime;
			if( m_changeCnt >= ICON_FADE_DIFF ){
				m_changeFlg = false;
				m_changeCnt = 0f;
				setIconAnimation( m_iconObjects[m_changeNo] );
				int changeNo = m_changeNo == 0 ? ICON_MAX[m_stageNo]-1 : m_changeNo-1;
				backIconAnimation( m_iconObjects[changeNo] );
			}
		}
	}
	
	/// <summary>
	/// 的のアイコンアニメーション
	/// </summary>
	private void setIconAnimation( GameObject obj )
	{
		// The tween is created on first use and replayed forward on later calls. Both paths send
		// its finish to changeIcon, which keeps the cycle going.
		TweenAlpha ta = obj.GetComponent<TweenAlpha>();
		if( ta == null ){
			ta = TweenAlpha.Begin( obj, 0.5f, 1f );
			ta.eventReceiver = gameObject;
			ta.callWhenFinished = "changeIcon";
		}
		else{
			ta.callWhenFinished = "changeIcon";
			ta.Play( true );
		}
	}
	
	/// <summary>
	/// バックで的のアイコン
	/// </summary>
	private void backIconAnimation( GameObject obj )
	{
		TweenAlpha ta = obj.GetComponent<TweenAlpha>();
		// The callback is cleared so that the reverse fade does not call changeIcon and advance
		// the cycle a second time. The icon must already carry a TweenAlpha from setIconAnimation.
		ta.callWhenFinished = "";
		ta.Play( false );
	}
	
	/// <summary>
	/// アイコンを切り替える
	/// </summary>
	private void changeIcon()
	{
		m_changeFlg = true;
		m_changeNo++;
		if( m_changeNo > ICON_MAX[m_stageNo]-1 ){
			m_changeNo = 0;
		}
	}

	/// <summary>
	/// 的の数を足す（演出なし）
	/// </summary>
	public void addTargetNumSimple( int targetNum )
	{
		// Overwrites the count instead of adding to it, and skips the icon pop.
		m_targetCnt = targetNum;
		PointSprite ps = m_targetNumObject.GetComponent<PointSprite>();
		ps.changePointSprite( m_targetCnt );
	}

	/// <summary>
	/// 的の数を足す
	/// </summary>
	public void addTargetNum()
	{
		m_targetCnt++;
		PointSprite ps = m_targetNumObject.GetComponent<PointSprite>();
		ps.changePointSprite( m_targetCnt );
		
		// Each icon jumps to double size (80) and tweens back to 40 in 0.1 s. An existing tween is
		// reset and replayed from its start.
		foreach( GameObject obj in m_iconObjects ){
			// 大きくしておく
			obj.transform.localScale = new Vector3( ICON_SIZE*2, ICON_SIZE*2, 1f );
			
			TweenScale ts = obj.GetComponent<TweenScale>();
			if( ts == null ){
				ts = TweenScale.Begin( obj, 0.1f, new Vector3( ICON_SIZE, ICON_SIZE, 1f )  );
				ts.eventReceiver = gameObject;
			}
			else{
				ts.enabled = true;
				ts.Reset();
				ts.Play( true );
				ts.Reset();
			}
		}
	}
	
	/// <summary>
	/// 的のエフェクトを起動
	/// </summary>
	public void startEffAnim( Vector3 sPos, float delay, int type ){
		
		// 空いているオブジェクトを探して
		for( int i = 0; i < TARGET_EFF_NUM; i++ ){
			// Takes the first free slot (flg 0) and marks it to turn in the positive direction. If
			// all 100 slots are busy, the request is dropped. type only picks which icon sprite is
			// shown.
			if( m_targetEffect[i].flg == 0 ){
				m_targetEffect[i].flg = 1;
				m_targetEffect[i].delay = delay;
				
				// アニメーション位置情報を入れていく
				initTargetEffect( i, sPos-gameObject.transform.localPosition, type );
				break;
			}
		}
	}
	
	/// <summary>
	/// 的のエフェクトを初期化
	/// </summary>
	private void initTargetEffect( int no, Vector3 sPos, int type ){
		
		// 中心座標
		m_targetEffect[no].center = ( sPos + m_iconObjects[0].transform.localPosition )/2f;

		// 中心からの距離
		m_targetEffect[no].distance = Vector3.Distance( m_targetEffect[no].center, sPos );

		// 角度
		m_targetEffect[no].angle = Mathf.Rad2Deg * Mathf.Atan2( sPos.y-m_targetEffect[no].center.y, sPos.x-m_targetEffect[no].center.x );

		// 角度合計
		m_targetEffect[no].sumAngle = 0f;
		
		// アイコン設定
		m_targetEffect[no].obj.GetComponent<UISprite>().spriteName = "st"+(m_stageNo+1).ToString().PadLeft(2,'0')+"_icon_0"+(type+1);
		
		m_targetEffect[no].obj.transform.localPosition = sPos;
		m_targetEffect[no].obj.transform.localRotation = Quaternion.Euler( Vector3.zero );
		m_targetEffect[no].obj.transform.localScale = new Vector3( ICON_SIZE, ICON_SIZE, 1f );
	}
	
	/// <summary>
	/// 的のエフェクトをアニメーション
	/// </summary>
	private void animationTargetEffect( int no ){
		bool endFlg = false;

		// フラグが立っていたら
		if( m_targetEffect[no].flg != 0 ){
			// A slot with delay left stays hidden and only counts down. It becomes visible and
			// starts moving on the first frame its delay is 0 or less.
			if( m_targetEffect[no].delay <= 0f ){
				m_targetEffect[no].obj.SetActive( true );
			}
			else{
				m_targetEffect[no].delay -= Time.deltaTime;
				return;
			}
		}

		// 位置を円運動する
		switch( m_targetEffect[no].flg ){
		// 正の方向に回転
		case 1:
			// At 300° per second, a half turn takes 0.6 s. rotateAngle places the sprite before
			// advancing the angle, so the drawn position trails by one frame's step.
			m_targetEffect[no].rotateAngle( 300f * Time.deltaTime );
			if( m_targetEffect[no].sumAngle >= 180f ){
				endFlg = true;
			}
			break;

		// 負の方向に回転
		case 2:
			m_targetEffect[no].rotateAngle( -300f * Time.deltaTime );
			if( m_targetEffect[no].sumAngle <= -180f ){
				endFlg = true;
			}
			break;
		}
		
		// 回転が終わったら...
		if( endFlg ){
			// Frees the slot for reuse and adds one to the count, so each finished effect raises
			// the counter by exactly one.
			m_targetEffect[no].flg = 0;
			m_targetEffect[no].delay = 0f;
			m_targetEffect[no].obj.SetActive( false );
			addTargetNum();
		}
		
	}
	
	/// <summary>
	/// 的のエフェクトを動かす
	/// </summary>
	public void updateTargetEffect(){
		for( int i = 0; i < TARGET_EFF_NUM; i++ ){
			if( m_targetEffect[i].flg != 0 ){
				animationTargetEffect( i );
			}
		}
	}

	/// <summary>
	/// 的エフェクト用クラス
	/// </summary>
	private class TargetEffect{
		public GameObject obj;
		public int flg;			// 動かす方向
		public float angle;		// 角度
		public float sumAngle;	// 移動した角度
		public Vector3 center;	// 回転させる中心点
		public float distance;	// 中心点から何ドット離れているか
		public float delay;			// 遅延時間
		
		public TargetEffect(){
			flg = 0;
			angle = 0f;
			sumAngle = 0f;
			center = Vector3.zero;
			distance = 0f;
			delay = 0f;
		}
		
		/// <summary>
		/// 回転しながら移動させる
		/// </summary>
		public void rotateAngle( float rot ){
			obj.transform.localPosition = new Vector3( Mathf.Cos( Mathf.Deg2Rad * angle ) * distance, Mathf.Sin ( Mathf.Deg2Rad * angle ) * distance, 0f ) + center;
			angle += rot;
			sumAngle += rot;
		}
	}
	

	/// <summary>
	/// ステージ番号（プロパティ）
	/// </summary>
	public int StageNo
	{
		get { return m_stageNo; }
		set { m_stageNo = value; }
	}
	
	/// <summary>
	/// 目標（プロパティ）
	/// </summary>
	public int TargetMax
	{
		get { return m_targetMax; }
		set { m_targetMax = value; }
	}

	/// <summary>
	/// 的エフェクト動作終了
	/// </summary>
	public bool ClearFlg
	{
		// True once the count reaches or passes the goal. With a goal of 0, it is true from the
		// start.
		get { return m_targetMax <= m_targetCnt; }
	}
	
}
