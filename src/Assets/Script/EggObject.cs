/*
 * Spawns, animates and removes the stage's eggs. Each egg is an EggData entry in m_eggList holding
 * a parent object with a hit sprite, ten hidden shell pieces and a hidden chick. Update moves each
 * egg through entering, waiting out its lifetime, retreating or breaking, then deletes entries
 * flagged dead. EggMain calls appEggAuto to spawn and breakEgg with the tapped collider's object,
 * then reads BreakPosition, BreakColor and BanishCnt. Slots 0–4 form the upper row and 5–9 the
 * lower, and EGG_POS, WORLD_POS and EggData.position share that index.
 */
using UnityEngine;
using System.Collections.Generic;

public class EggObject : SpriteObject {
	//情報格納構造体
	private class EggData{
		public GameObject eggObject;
		public GameObject judgObject;
		
		public int damage;
		public int hp;
		public int color;
		public int position;
		
		public bool appFlg;
		public bool banishFlg;
		/// <summary>
		/// deadFlg marks the entry for removal at the end of Update.
		/// </summary>
		public bool deadFlg;
		
		/// <summary>
		/// 0 is idle or timing out, 1 is hit and being resolved, 2 is waiting after the shell
		/// burst.
		/// </summary>
		public int breakMode;
		
		public float lifeTime;
		public float breakCnt;
		
		public EggData(GameObject eggObj, int cType, int pType, float life){
			eggObject = eggObj;
			// Needs the child named Egg_M, which appEgg creates before building this entry.
			judgObject = eggObject.transform.FindChild("Egg_M").gameObject;
			color	  = cType;
			position  = pType;
			lifeTime  = life;
			
			appFlg	  = true;
			deadFlg   = false;
			banishFlg = false;
			breakMode = 0;
			breakCnt  = 0.0f;
			
			damage 	  = 0;
			// Metal eggs (colour 6) take METAL_HP, 5 hits; all others break on the first.
			hp		  = color == 6 ? METAL_HP : 1;
		}
	}
	
	//エサのパーツサイズ情報を格納
	Vector3 MASTER_SIZE = new Vector3(114.0f, 150.0f, 1.0f);
	/// <summary>
	/// Shell piece sizes and offsets; index i belongs to sprite Egg_S(i+1).
	/// </summary>
	Vector3[] SHELL_SIZE = new Vector3[]{	
		new Vector3(114.0f, 78.0f, 1.0f),
		new Vector3(44.0f, 43.0f, 1.0f),
		new Vector3(34.0f, 35.0f, 1.0f),
		new Vector3(20.0f, 26.0f, 1.0f),
		new Vector3(37.0f, 27.0f, 1.0f),
		new Vector3(26.0f, 27.0f, 1.0f),
		new Vector3(33.0f, 31.0f, 1.0f),
		new Vector3(45.0f, 56.0f, 1.0f),
		new Vector3(42.0f, 26.0f, 1.0f),
		new Vector3(47.0f, 62.0f, 1.0f),
	};
	Vector3[] SHELL_POS = new Vector3[]{
		new Vector3( 0.0f,  -39.0f, 0.0f),
		new Vector3(-15.0f,   2.0f, 0.0f),
		new Vector3( 20.0f,   4.0f, 0.0f),
		new Vector3( -2.0f,  19.0f, 0.0f),
		new Vector3( -7.0f,  38.0f, 0.0f),
		new Vector3( 13.0f,  29.0f, 0.0f),
		new Vector3(-21.0f,  54.0f, 0.0f),
		new Vector3(-33.0f,  19.0f, 0.0f),
		new Vector3( 11.0f,  57.0f, 0.0f),
		new Vector3( 32.0f,  23.0f, 0.0f),
	};
	/// <summary>
	/// Slot positions in the panel's local space: the first five share y 252, the last five y -28.
	/// </summary>
	Vector3[] EGG_POS = new Vector3[]{
		new Vector3(-100.0f, 252.0f, 0.0f),
		new Vector3(  50.0f, 252.0f, 0.0f),
		new Vector3( 200.0f, 252.0f, 0.0f),
		new Vector3( 355.0f, 252.0f, 0.0f),
		new Vector3( 520.0f, 252.0f, 0.0f),
		new Vector3(-100.0f, -28.0f, 0.0f),
		new Vector3(  50.0f, -28.0f, 0.0f),
		new Vector3( 200.0f, -28.0f, 0.0f),
		new Vector3( 355.0f, -28.0f, 0.0f),
		new Vector3( 520.0f, -28.0f, 0.0f),
	};
	Vector3 HIYOKO_SIZE = new Vector3(90.0f, 113.0f, 1.0f);
	/// <summary>
	/// Per-slot points EggMain aims slash effects at, in EGG_POS slot order.
	/// </summary>
	Vector3[] WORLD_POS = new Vector3[]{
		new Vector3(-20.0f, 27.0f, 211.0f),
		new Vector3( 10.0f, 27.0f, 211.0f),
		new Vector3( 40.0f, 27.0f, 211.0f),
		new Vector3( 70.0f, 27.0f, 211.0f),
		new Vector3(100.0f, 27.0f, 211.0f),
		new Vector3(-20.0f, -28.0f, 211.0f),
		new Vector3( 10.0f, -28.0f, 211.0f),
		new Vector3( 40.0f, -28.0f, 211.0f),
		new Vector3( 70.0f, -28.0f, 211.0f),
		new Vector3(100.0f, -28.0f, 211.0f),
	};
	

	//エサデータ格納リスト
	private List<EggData> m_eggList = new List<EggData>();
	//各オブジェクトを格納
	private GameObject m_allParent;
	
	/// <summary>
	/// Lifetime copied into each new egg; EggMain overwrites it through LifeMax.
	/// </summary>
	private float m_lifeMax = 3.0f;
	/// <summary>
	/// Metal threshold for appEggAuto; 0 or less means no metal eggs.
	/// </summary>
	private int m_metalMax;

	private const int SHELL_NUM = 10;
	private const int COLOR_NUM = 6;
	private const int POSITION_NUM = 10;
	private const float MOVE_Y = -158.0f;
	/// <summary>
	/// An entering egg stops this far below its row line; APP_SPD is the speed in units per second
	/// for both entering and retreating.
	/// </summary>
	private const float APP_DIFF_Y = -128.0f;
	private const float APP_SPD = 800.0f;
	/// <summary>
	/// Horizontal force range for flying shell pieces.
	/// </summary>
	private const float POWER_MIN = 60.0f;
	private const float POWER_MAX = 120.0f;
	private const int METAL_HP = 5;

	//エサの状態情報格納変数
	private int m_banishCnt;
	private bool m_stopFlg;
	/// <summary>
	/// Slot and colour of the most recently hit egg, set by breakEgg.
	/// </summary>
	private int m_breakPos;
	private int m_breakColor;

	public void appEgg(int pType, int cType){
		//10個以上は出現しない
		if(m_eggList.Count >= POSITION_NUM){
			return;
		}
		
		//まず格納オブジェクト生成
		if(m_allParent == null){
			m_allParent = new GameObject("EggAllParent");
			m_allParent.transform.parent = gameObject.transform;
			m_allParent.transform.localPosition = Vector3.zero;
			m_allParent.transform.localScale	= Vector3.one;
		}
		
		//エサ状態（色）
		int colorNo = cType + 1;
		
		//格納オブジェクト生成
		GameObject obj = new GameObject("EggParent");
		obj.transform.parent			= m_allParent.transform;
		obj.transform.localPosition		= EGG_POS[pType];
		obj.transform.localScale		= Vector3.one;
		
		//Egg_Mを生成
		int depth = pType > 4 ? 9000 : 10001;
		GameObject judgObj = new GameObject();
		// Sprite names are 1-based: colour 0 uses st04_egg_01 and metal colour 6 uses st04_egg_07.
		createObjectSprite(judgObj, "Egg_M", "st04_egg_0" + colorNo, depth + SHELL_NUM + 1);
		judgObj.transform.parent		 = obj.transform;
		judgObj.transform.localPosition  = Vector3.zero;
		judgObj.transform.localScale	 = MASTER_SIZE;

		//サークルコライダー追加（２D）
		CircleCollider2D judgColl		 = judgObj.AddComponent<CircleCollider2D>();
		// Trigger-only collider, scaled with MASTER_SIZE; EggMain finds it through
		// Physics2D.OverlapPointAll.
		judgColl.radius					 = 0.6f;
		judgColl.isTrigger				 = true;
		
		//Egg_S1～10を生成
		for(int i = 0; i < SHELL_NUM; i++){
			GameObject shellObj = new GameObject();
			string shellNo = (i + 1).ToString().PadLeft(2, '0');
			createObjectSprite(shellObj, "Egg_S" + shellNo, "st04_egg_0" + colorNo + "_h" + shellNo, 10022 + i);
			shellObj.transform.parent			= obj.transform;
			shellObj.transform.localPosition	= SHELL_POS[i];
			shellObj.transform.localScale		= SHELL_SIZE[i];
			// Pieces stay hidden until the egg breaks.
			shellObj.SetActive(false);
		}
		
		//ひよこ生成
		GameObject hiyokoObj = new GameObject();
		createObjectSprite(hiyokoObj, "Hiyoko", "st04_hiyoko_0" + colorNo, 10021);
		hiyokoObj.transform.parent			 = obj.transform;
		hiyokoObj.transform.localPosition	 = Vector3.zero;
		hiyokoObj.transform.localScale		 = HIYOKO_SIZE;
		hiyokoObj.SetActive(false);
		
		//リストに追加
		EggData eData = new EggData(obj, cType, pType, m_lifeMax);
		// The current m_lifeMax is copied, so later LifeMax changes only affect new eggs.
		m_eggList.Add(eData);
		
		//SE再生
		Singleton<SoundPlayer>.instance.playSE("App01");
	}
	
	//指定の有無に拘らず生成
	public void appEggAuto(){
		//10個以上は出現しない
		if(m_eggList.Count >= POSITION_NUM){
			return;
		}
		
		//設定する位置決定
		int posType = 0;
		int loopCnt = 0;
		
		// Redraws a random slot until it finds an unused one; with fewer than ten entries, each in
		// its own slot, a free slot exists and the loop ends.
		while(loopCnt < 1){
			bool eggFlg = true;
			posType = Random.Range(0, POSITION_NUM);
			
			foreach(EggData eData in m_eggList){
				if(eData.position == posType){
					eggFlg = false;
				}
			}
			
			if(eggFlg){
				loopCnt++;
			}
		}
		
		//エサタイプ決定
		int eggType = Random.Range(0, COLOR_NUM);
		// Colours are 0 to 5 since the int Random.Range excludes the top. Random.Range(1, 300)
		// gives 1 to 299, so metalMax 20 makes a metal egg with chance 19/299, about 6%, and 200
		// with 199/299, about 67%.
		if(Random.Range(1, 300) < m_metalMax){
			eggType = 6;
		}
		
		appEgg(posType, eggType);
	}
	
	void Update(){
		foreach(EggData eData in m_eggList){
			Vector3 pos  = eData.eggObject.transform.localPosition;
			if(eData.appFlg){
				//上昇開始
				pos.y -= Time.deltaTime * APP_SPD;
				
				// Entering lowers y at APP_SPD down to the row line plus APP_DIFF_Y: 252 - 128 =
				// 124 on the upper row and -28 - 128 = -156 on the lower.
				float eggPos = (eData.position > 4 ? EGG_POS[5].y : EGG_POS[0].y) + APP_DIFF_Y;
				if(pos.y <= eggPos){
					pos.y = eggPos;
					eData.appFlg = false;

					//タップできるようにdepthの値を変更。
					eData.judgObject.GetComponent<UISprite>().depth = 10021;
				}
				eData.eggObject.transform.localPosition = pos;
			}else{
				switch(eData.breakMode){
				case 0:
					// While StopFlg is set, lifetimes freeze and retreating eggs halt; modes 1 and
					// 2 keep running so finisher breaks play out.
					if(!m_stopFlg){
						//ライフが底を尽くまでは時間を減らす
						if(!eData.deadFlg && !eData.banishFlg){
							eData.lifeTime -= Time.deltaTime;
							if(eData.lifeTime <= 0.0f){
								// On timeout the collider is destroyed so taps no longer find the
								// egg, and its depth drops back below the shells.
								eData.banishFlg = true;
								CircleCollider2D coll = eData.eggObject.GetComponentInChildren<CircleCollider2D>();
								int dep = eData.position > 4 ? 9000 : 10001;
								eData.judgObject.GetComponent<UISprite>().depth = dep + SHELL_NUM + 1;
								Destroy(coll);
							}
						}
						
						if(eData.banishFlg){
							pos.y += Time.deltaTime * APP_SPD;
							
							float eggPos = eData.position > 4 ? EGG_POS[5].y : EGG_POS[0].y	;
							// The retreat ends back at the row line; the egg is then removed and
							// counted in m_banishCnt, which EggMain turns into tub falls.
							if(pos.y >= eggPos){
								eData.banishFlg = false;
								eData.deadFlg	= true;
								m_banishCnt++;
							}
							eData.eggObject.transform.localPosition = pos;
						}
					}
					break;
				case 1:
					//破壊カウント初期化。メタルとそれ以外の処理がわかれるのでここで分離
					if(eData.breakCnt == 0.0f){
						
						// breakCnt is still 0 on the first frame after every hit, since a hit that
						// leaves HP returns to mode 0 before the counter moves.
						int dType = eData.damage;
						// Damage picks the crack sprite _b0N, capped at 4: a normal egg shows _b01
						// before breaking; a metal egg steps from _b01 to _b04 and stays at _b04
						// on the fifth hit.
						if(dType >= SHELL_NUM / 2){
							dType = ((SHELL_NUM / 2) - 1);
						}
												
						//hp数値に応じ画像変更
						eData.judgObject.GetComponent<UISprite>().spriteName = "st04_egg_0" + (eData.color + 1) + "_b0" + dType;
						
						//HP数値よりdamageが大きい場合は次の処理へ
						if(eData.damage >= eData.hp){
							//本体揺らす
							TweenPosition tPos = TweenPosition.Begin(eData.judgObject, 0.05f, new Vector3(-4.0f, 0.0f, 0.0f));
							tPos.style = UITweener.Style.PingPong;
							//Collider解除
							Destroy(eData.judgObject.GetComponent<CircleCollider2D>());
							// Any break clears the timeout count.
							m_banishCnt = 0;
						}else{
							eData.breakMode = 0;
							break;
						}
					}
					
					//バラバラの破片を生成
					eData.breakCnt += Time.deltaTime;
					// After 0.5 s of shaking, the hit sprite is swapped for the shell burst and
					// chick.
					if(eData.breakCnt >= 0.5f){
						eData.breakMode = 2;
						eData.breakCnt = 0.0f;
						
						Singleton<SoundPlayer>.instance.playSE("Egg");
						Destroy(eData.judgObject);
						GameObject obj =  eData.eggObject;
						for(int i = 0; i < SHELL_NUM; i++){
							string shellNo = (i + 1).ToString().PadLeft(2, '0');
							GameObject shell = obj.transform.FindChild("Egg_S" + shellNo).gameObject;
							if(shell != null){
								shell.SetActive(true);
								// Piece 0 stays put and fades after 0.5 s; the others get a
								// physics push left or right at random.
								if(i != 0){
									setForce(shell, Random.Range(0, 2) == 1);
								}else{
									TweenAlpha alp   = TweenAlpha.Begin(shell, 0.5f, 0.0f);
									alp.delay = 0.5f;
								}
							}
						}
						GameObject hiyoko = obj.transform.FindChild("Hiyoko").gameObject;
						if(hiyoko != null){
							hiyoko.SetActive(true);
							TweenAlpha alp   = TweenAlpha.Begin(hiyoko, 0.5f, 0.0f);
							alp.delay = 0.5f;
							TweenPosition hiyokoPos = TweenPosition.Begin(hiyoko, 1.0f, new Vector3(0.0f, 320.0f, 0.0f));
							hiyokoPos.method		= UITweener.Method.BounceOut;
							Singleton<SoundPlayer>.instance.playSE("Hiyoko");
						}
					}
					break;
				case 2:
					//判定オブジェクトが消滅したのでEffectが見えるように一応待機
					eData.breakCnt += Time.deltaTime;
					// One more second lets the tweens and pieces finish before the whole egg
					// object is destroyed.
					if(eData.breakCnt >= 1.0f){
						eData.deadFlg = true;
					}
					break;
				}
			}
		}
		
		//リストから死んでいるもの削除＆オブジェクト削除
		List<GameObject> removeList = new List<GameObject>();
		// Dead entries are collected inside RemoveAll and destroyed after it, keeping list changes
		// out of the foreach above.
		m_eggList.RemoveAll(eggData => {
			bool result = false;
			if(eggData.deadFlg){
				result = true;
				removeList.Add(eggData.eggObject);
			}
			return result;
		});
		
		foreach(GameObject removeObj in removeList){
			Destroy(removeObj);
		}
	}
	
	//エサを割ったときの処理「判定オブジェクトを引数に」
	public bool breakEgg(GameObject judgObj, bool finisher){
		// Matches by the hit sprite, which carries the collider; breakMode 1 makes Update show the
		// crack on its next pass. Returns false if no entry owns the object, leaving BreakPosition
		// and BreakColor unchanged.
		foreach(EggData eData in m_eggList){
			if(eData.judgObject == judgObj){
				eData.breakMode = 1;
				m_breakPos = eData.position;
				m_breakColor = eData.color;
				
				eData.damage += 1;

				// Finisher hits set damage to HP, so any egg breaks at once.
				if(finisher){
					eData.damage = eData.hp;
				}
				
				//成否判定（成功時はtrueを）
				if(eData.damage >= eData.hp){
					return true;
				}else{
					return false;
				}
			}
		}
		
		//何かの間違いだ、ここには来ない
		return false;
	}
	
	//エサに弾ける力を与える
	void setForce(GameObject obj, bool minus){
		Rigidbody2D rigid = obj.AddComponent<Rigidbody2D>();
		rigid.mass = 1.0f;
		rigid.angularDrag = 0.05f;
		rigid.gravityScale = 1.0f;
		// fixedAngle stops physics rotation, so only the tween turns the piece.
		rigid.fixedAngle = true;
		TweenRotation.Begin(obj, 0.5f, Quaternion.Euler(0.0f, 0.0f, 250.0f));
		TweenAlpha.Begin(obj, 1.0f, 0.0f);
		
		// Sideways push of 60 to 120 in the chosen direction plus 80 upward; gravity then pulls
		// the piece down while it fades over 1 s.
		rigid.AddForce(new Vector2(Random.Range(POWER_MIN, POWER_MAX) * (minus ? -1.0f : 1.0f), 80.0f));

		UISprite[] allSprite = obj.GetComponentsInChildren<UISprite>();
		foreach(UISprite sprite in allSprite){
			sprite.depth = 10021;
		}
	}
	
	public float LifeMax{
		set {m_lifeMax = value;}
		get {return m_lifeMax;}
	}
	
	//メタル関連
	public int MetalMax{
		set {m_metalMax = value;}
		get {return m_metalMax;}
	}
	
	/// <summary>
	/// Eggs that timed out and retreated; EggMain zeroes it after each tub fall.
	/// </summary>
	public int BanishCnt{
		set {m_banishCnt = value;}
		get {return m_banishCnt;}
	}
	
	/// <summary>
	/// Null until the first spawn.
	/// </summary>
	public GameObject AllParent{
		get {return m_allParent;}
	}
	
	/// <summary>
	/// Returns the array itself, not a copy.
	/// </summary>
	public Vector3[] WorldPos{
		get {return WORLD_POS;}
	}
	
	//エサが壊れた位置を受け渡し
	public int BreakPosition{
		get {return m_breakPos;}
	}
	
	public int BreakColor{
		get {return m_breakColor;}
	}

	//停止（エサ処理を止めたいときはこちら）
	public bool StopFlg{
		set {m_stopFlg = value;}
		get {return m_stopFlg;}
	}
}
