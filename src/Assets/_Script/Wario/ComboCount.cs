/*
 * Shows a running combo count as a label plus two stacked digit rows, one plain and one glowing,
 * and flies up to 100 pooled note sprites from a given position toward the counter. Start builds
 * every object hidden, so it must run before any other call. startEffAnim claims a free pool slot,
 * and the owner must call updateComboEffect every frame to move busy slots. When a note finishes
 * its half-circle it hides and calls addCount, which raises the count, resizes and redraws both
 * digit rows and replays the shrink pulse. banish zeroes the count, hides the display and frees
 * every slot.
 */
using UnityEngine;

public class ComboCount : SpriteObject
{
	// 定数
	private const int COMBO_EFF_NUM = 100;					
	/// <summary>
	/// Each count bump snaps the whole counter to this scale, and the TweenScale in addCount
	/// shrinks it to COMBO_TO over 0.1 s.
	/// </summary>
	private const float COMBO_FROM = 1.3f;					// コンボRECT最大
	private const float COMBO_TO   = 0.8f;					// コンボRECT最小
	
	// 変数
	private GameObject m_comboNumObject					= null;
	private GameObject m_comboLightObject				= null;
	private GameObject m_comboStrObject					= null;
	/// <summary>
	/// The particle system is taken from the child "par1" of the instantiated Eff_SpdUp prefab in
	/// Start and is only played by playLvParticle.
	/// </summary>
	private ParticleSystem	m_lvParticle;
	private int m_comboCnt								= 0;
	
	// パブリック
	public UIAtlas 	m_lightAtlas;	
	
	// コンボエフェクト
	private class ComboEffect
	{
		public GameObject obj;
		/// <summary>
		/// Slot state: 0 is idle and free for startEffAnim, 1 circles counterclockwise and 2
		/// circles clockwise.
		/// </summary>
		public int flg;
		public float angle;
		public float sumAngle;
		/// <summary>
		/// The midpoint between the start position and the counter; distance is the circle radius
		/// around it.
		/// </summary>
		public Vector3 center;
		public float distance;
		public float delay;
		
		public ComboEffect()
		{
			flg			= 0;
			angle		= 0;
			sumAngle 	= 0;
			center 		= Vector3.zero;
			distance	= 0;
			delay		= 0;
		}
		
		/// <summary>
		/// The position is set from the current angle before the angle advances, so the drawn
		/// position trails the stored angle by one step. Example: angle 0, distance 100, center
		/// zero gives (100, 0, 0).
		/// </summary>
		public void rotateAngle(float rot)
		{
			obj.transform.localPosition = new Vector3(Mathf.Cos(Mathf.Deg2Rad * angle) * distance,Mathf.Sin(Mathf.Deg2Rad * angle) * distance, 0) + center;
			angle += rot;
			sumAngle += rot;
		}
	}
	/// <summary>
	/// A fixed pool of COMBO_EFF_NUM slots, each with its own hidden sprite created in Start.
	/// </summary>
	private ComboEffect[] 	m_comboEffect;			// 加算エフェクト
	
	#region プロパティ

	public int ComboCnt{
		get{return m_comboCnt;}
	}
	
	#endregion プロパティ
	
	
	// 表示位置
	private Vector3 MAIN_POS			= new Vector3( 1800, 1800, -8);
	
	// stDepth値
	private int m_startDepth = 1020;
	/// <summary>
	/// Start reads this value and advances it once for each digit row and once for each pool
	/// sprite, so it must be set before Start runs.
	/// </summary>
	public int StartDepth{
		get{return m_startDepth;}
		set{m_startDepth = value;}
	}

	// Use this for initialization
	private void Start () 
	{
		#region 数字の表示
		{
			// コンボ数の表示用オブジェクト
			m_comboNumObject = new GameObject("ComboNum");
			
			// コンボ数用スプライトオブジェクト
			ComboSprite combo = m_comboNumObject.AddComponent<ComboSprite>();
			combo.m_pointNum	= 0;
			combo.m_placeNum	= 2;
			combo.m_startDepth 	= m_startDepth ++;
			combo.m_sceneAtlas	= m_sceneAtlas;
			// With m_pointNum 0 and m_placeNum 2 this builds two digit sprites that read "00"
			// before any count.
			combo.appSpriteCombo();
			
			
			// 親オブジェクトの設定
			m_comboNumObject.transform.parent	= this.gameObject.transform;
			// ローカル座標の設定
			m_comboNumObject.transform.localPosition = new Vector3(0,0, 0);
			// サイズの設定
			m_comboNumObject.transform.localScale	= new Vector3(1, 1, 1);
			
			// 非表示に
			m_comboNumObject.SetActive(false);
		}
		#endregion 数字の表示
		

		#region 光り数字
		{
			// コンボ光の表示用オブジェクト
			m_comboLightObject = new GameObject("ComboLight");
			
			// コンボ光用スプライトオブジェクト
			ComboSprite comboLight = m_comboLightObject.AddComponent<ComboSprite>();
			comboLight.m_pointNum	= 0;
			comboLight.m_placeNum	= 2;
			// The light flag makes ComboSprite build 1.5× larger digits that flash from white to
			// black, drawn from m_lightAtlas.
			comboLight.m_lightFlg	= true;
			comboLight.m_startDepth	= m_startDepth ++;
			comboLight.m_sceneAtlas = m_lightAtlas;
			comboLight.appSpriteCombo();
			
			// 親オブジェクトの設定
			m_comboLightObject.transform.parent	= this.gameObject.transform;
			// ローカル座標の設定
			m_comboLightObject.transform.localPosition = new Vector3(0,0, 0);
			// サイズの設定
			m_comboLightObject.transform.localScale	= new Vector3(1, 1, 1);
			
			// 非表示に
			m_comboLightObject.SetActive(false);
		}
		#endregion

	
		#region 文字
		{
			// コンボ文字の表示用オブジェクト
			m_comboStrObject = new GameObject();
			// The label uses depth 0, not the running m_startDepth.
			createObjectSprite(m_comboStrObject, "ComboStr", "ob_combo", 0);
			
			// 親オブジェクトの設定
			m_comboStrObject.transform.parent	= this.gameObject.transform;
			// ローカル座標の設定
			m_comboStrObject.transform.localPosition = new Vector3(0,-90,0);
			// サイズの設定
			m_comboStrObject.transform.localScale	= new Vector3(160,50,0);
			
			// 非表示に
			m_comboStrObject.SetActive(false);
		}
		#endregion

		#region パーティクル
		{
			// エフェクトリソース読み込み
			GameObject effect_res = Instantiate(Resources.Load("Effect/Eff_SpdUp")) as GameObject;
			// The prefab instance is not parented to this object, so this is its position in its
			// own space.
			effect_res.transform.localPosition = new Vector3(1800, 1800, -1.5f);
			m_lvParticle = effect_res.transform.FindChild("par1").particleSystem;
		}
		#endregion パーティクル

		#region 音符エフェクト
		{
			// エフェクトオブジェクト生成
			GameObject comboParent = new GameObject("ComboEffParent");
			// The pool parent shares this object's parent, so note positions and
			// this.localPosition, used as the target in initComboEffect, are in the same
			// coordinate space.
			comboParent.transform.parent = this.gameObject.transform.parent;
			comboParent.transform.localPosition	= Vector3.zero;
			comboParent.transform.localScale	= Vector3.one;
			
			// 音符エフェクト
			m_comboEffect = new ComboEffect[COMBO_EFF_NUM];
			// Every slot gets its own sprite and its own depth, then starts hidden.
			for(int i=0;i<COMBO_EFF_NUM;i++)
			{
				m_comboEffect[i] = new ComboEffect();
				m_comboEffect[i].obj = new GameObject();
				UISprite comboEff = createObjectSprite(m_comboEffect[i].obj, "ComboEff", "combo_l", m_startDepth++);
				comboEff.atlas = m_lightAtlas;
				m_comboEffect[i].obj.transform.parent = comboParent.transform;
				m_comboEffect[i].obj.SetActive(false);
			}
		}
		#endregion
		
		// 初期サイズを設定
		this.gameObject.transform.localScale	= new Vector3(COMBO_FROM, COMBO_FROM, 1);
	}
	
	//=================================================
	// コンボカウントを足す
	//=================================================
	public void addCount()
	{
		m_comboCnt ++;
		
		// 初加算だったら表示にする
		if(!m_comboStrObject.activeSelf)
		{
			// The label's active state marks whether the display is shown. On the first count all
			// three objects appear, and the scale is not reset because Start already set
			// COMBO_FROM.
			m_comboStrObject.SetActive(true);
			m_comboNumObject.SetActive(true);
			m_comboLightObject.SetActive(true);
		}
		else
		{
			// 拡大アニメをセット
			this.gameObject.transform.localScale	= new Vector3(COMBO_FROM, COMBO_FROM, 1);
		}
		
		// 最低、二桁になるように
		int num_leng = m_comboCnt.ToString().Length;
		// The digit count is at least 2 and otherwise the length of the count. Example: 7 gives 2,
		// and 123 gives 3.
		int base_leng = 0;
		if(num_leng >= 3)
		{
			base_leng = num_leng;
		}
		else
		{
			base_leng = 2;
		}
		
		// 数字表示する
		ComboSprite comboCount = m_comboNumObject.GetComponent<ComboSprite>();
		ComboSprite comboLight = m_comboLightObject.GetComponent<ComboSprite>();
		
		// Both rows shift by 26 on x per change and gain or lose one sprite. Example: going from
		// 99 to 100 changes nPlace 2 to base_leng 3, so each row moves +26 and gains a third
		// sprite.
		int nPlace = comboCount.m_placeNum;
		if(nPlace != base_leng)
		{
			m_comboNumObject.transform.localPosition -= new Vector3(nPlace < base_leng ? -26 : 26, 0, 0);
			comboCount.changePlaceNum(base_leng);
			
			m_comboLightObject.transform.localPosition -= new Vector3(nPlace < base_leng ? -26 : 26, 0, 0);
			comboLight.changePlaceNum(base_leng);
		}
		// The digits are redrawn after the place count is fixed, so m_placeNum matches the sprite
		// lists that changeComboSprite indexes.
		comboCount.changeComboSprite(m_comboCnt);
		comboLight.changeComboSprite(m_comboCnt);
	
		// 光をセット
		comboLight.resetColorAnimation();
		
		// サイズ変更アニメ
		TweenScale tween = this.gameObject.GetComponent<TweenScale>();
		
		// The first call creates the TweenScale from the current scale to COMBO_TO over 0.1 s.
		// Later calls reuse that component and restart it forward.
		if(tween == null)
		{
			tween = TweenScale.Begin(this.gameObject, 0.1f, new Vector3(COMBO_TO, COMBO_TO, 1));
		}
		else
		{
			tween.enabled = true;
			tween.Reset();
			tween.Play(true);
		}
		
	}
	
	
	//=================================================
	// 色々と消す
	//=================================================
	public void banish()
	{
		// 一部を消す
		m_comboCnt = 0;
		// The display is hidden only if it is shown. Clearing every slot flag also means no note
		// in flight can call addCount afterwards.
		if(m_comboStrObject.activeSelf)
		{
			m_comboStrObject.SetActive(false);
			m_comboNumObject.SetActive(false);
			m_comboLightObject.SetActive(false);
		} 
		
		// 全部のエフェクトを消す
		for(int i=0;i<COMBO_EFF_NUM;i++)
		{
			m_comboEffect[i].flg = 0;
			m_comboEffect[i].obj.SetActive(false);
		}
	}
	
	
	#region エフェクト

	//=================================================
	// エフェクトの動き
	//=================================================
	public void updateComboEffect()
	{
		// This class has no Update, so notes only move while the owner keeps calling this.
		for(int i=0;i<COMBO_EFF_NUM;i++)
		{
			if(m_comboEffect[i].flg == 0)continue;
			animationComboEffect(i);
		}
	}
	
	//=================================================
	// エフェクトのフラグをオン
	//=================================================
	public void startEffAnim(Vector3 sPos)
	{
		// Only the first free slot is used. If all 100 are busy, the request is dropped;
		// Random.Range with ints excludes its max, so the direction is 1 or 2.
		for(int i=0;i<COMBO_EFF_NUM;i++)
		{
			if(m_comboEffect[i].flg == 0)
			{
				m_comboEffect[i].flg = Random.Range(1, 3);
				m_comboEffect[i].delay = 0; 
				initComboEffect(i, sPos);
				
				break;
			}
		}
	}
	
	//=================================================
	// エフェクト初期化
	//=================================================
	private void initComboEffect(int no, Vector3 sPos)
	{
		// 中心座標
		m_comboEffect[no].center = ( sPos + this.gameObject.transform.localPosition ) / 2;
		// 距離計算
		m_comboEffect[no].distance = Vector3.Distance(m_comboEffect[no].center, sPos);
		// 角度計算
		m_comboEffect[no].angle = Mathf.Rad2Deg * Mathf.Atan2(sPos.y - m_comboEffect[no].center.y , (sPos.x - m_comboEffect[no].center.x));
		// トータル角度
		m_comboEffect[no].sumAngle = 0;
		
		// 位置設定
		m_comboEffect[no].obj.transform.localPosition = sPos;							// 座標
		// The start point sits at the angle atan2 gives around the midpoint, so a 180° sweep ends
		// at the opposite point, which is the counter. Example: start (0,0) and counter (200,0)
		// give center (100,0), distance 100 and angle 180. After +180° the angle is 360, which
		// puts the note at (200,0).
		m_comboEffect[no].obj.transform.localRotation = Quaternion.Euler(Vector3.zero);	// 角度
		// Scale sets the note sprite's size to 256 by 256.
		m_comboEffect[no].obj.transform.localScale = new Vector3(256 ,256, 1);			// 大小
	}
	
	//=================================================
	// エフェクト動かす
	//=================================================
	private void animationComboEffect(int no)
	{
		// Set when the note has swept half a circle.
		bool flg = false;
		
		// A slot with time left on delay stays hidden and counts down. startEffAnim sets delay to
		// 0, so notes appear on their first update.
		if(m_comboEffect[no].delay <= 0)
		{
			m_comboEffect[no].obj.SetActive(true);			// 表示on
		}
		else
		{
			m_comboEffect[no].delay -= Time.deltaTime;
			return;
		}
		
		switch(m_comboEffect[no].flg)
		{
		case 1:
			// At 300° per second a half-circle takes about 0.6 s. The last frame can overshoot 180
			// by one step before the slot ends.
			m_comboEffect[no].rotateAngle(300 * Time.deltaTime);
			if(m_comboEffect[no].sumAngle >= 180)
			{
				flg = true;
			}
			break;
		case 2:
			// This is the mirror of case 1: it turns clockwise until the sum reaches -180.
			m_comboEffect[no].rotateAngle(-300 * Time.deltaTime);
			if(m_comboEffect[no].sumAngle <= -180)
			{
				flg = true;
			}
			break;
		}
		
		
		if(flg)
		{
			m_comboEffect[no].flg = 0;
			m_comboEffect[no].delay = 0; 
			
			m_comboEffect[no].obj.SetActive(false);			// 表示off
			
			// The count rises when a note arrives, not when it is launched.
			addCount();										// コンボカウント増やす
		}
	}

	#endregion エフェクト
	
	public void playLvParticle()
	{
		// This only plays the prefab's particle system; Start must have run to find it.
		m_lvParticle.Play();
	}
}
