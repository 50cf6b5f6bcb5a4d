/*
 * Runs the beer bottle chop stage on top of GameMain. Start creates the bottle, tub, smoke,
 * darkening, value and slash helpers and the chop gauge, then reads the target and scroll speed
 * from the difficulty table, or uses base values in level mode. Update drives m_beerMode: spawn a
 * bottle and gauge, optionally wait, scroll the bottle while mapping its position to the gauge,
 * and on touch grade the chop by the power the bottle reports. It then plays the success, miss or
 * finisher effects, drops the tub on a miss or a missed bottle, clears the bottle and, in level
 * mode, adds level progress before starting the next round.
 */
using UnityEngine;

public class BeerMain : GameMain
{
	private const int MINUS_LIFE = 1;
	private const int FINISHER_CNT = 5;
	private const float FINISHER_WAIT = 0.1f;
	private const float FINISHER02_WAIT = 0.15f;
	private const int LVUP_COUNT = 20;
	/// <summary>
	/// From this level on, level mode turns on the random start delay.
	/// </summary>
	private const int DELAY_START_LV = 15;
	
	//BGMスピード
	private const float SPD_BASIC = 2.0f;
	private const float SPD_DIFF = 0.2f;
	
	//Particle
	public GameObject m_slashParticle;
	public GameObject m_beerParticle;
	public GameObject m_waterParticle;
	public UIAtlas m_beerAtlas;
	public GameObject m_fScondPanel;
	
	//管理関数
	private SmokeObject m_smokeObject;
	private BeerBottleObject m_beerBottleObject;
	private SlashObject m_slashObject;
	private GameObject m_valueParent;
	
	//チョップ設定
	private BeerChopGauge m_chopGauge;
	
	//モード
	private int m_beerMode = 0;
	private float m_beerCnt = 0.0f;
	private int m_power = 0;
	private float m_scrollSpeed = 1.0f;
	private bool m_startDelayFlg = false;
	private float m_startDelayCnt = 0.0f;
	
	//BGM管理
	private float m_fCnt = 0.0f;
	private int m_fMode = 0;
	
	//Start
	void Start()
	{
		base.Start();
		m_gameCountMax = 30;
		m_girlAnimator.playBodyAnimation("Attack_Idle");
		m_girlAnimator.playHeadAnimation("Idle");
		m_girlAnimator.changeBodyAnimationSpeed(1.0f);
		m_girlAnimator.changeBodyAnimationSpeed(1.2f, "Attack_01");
		m_girlAnimator.changeBodyAnimationSpeed(1.2f, "Attack_02");
		
		//ビア空き瓶
		GameObject beerObject = new GameObject("BeerObject");
		beerObject.transform.parent = m_fScondPanel.transform;
		beerObject.transform.localPosition = Vector3.zero;
		beerObject.transform.localScale = Vector3.one;
		// The bottle lives on the second panel and uses the stage atlas, while the gauge uses the
		// stage atlas on the common panel.
		m_beerBottleObject = beerObject.AddComponent<BeerBottleObject>();
		m_beerBottleObject.m_sceneAtlas = m_beerAtlas;
		
		//桶親
		m_taraiParent = new GameObject("TaraiParent");
		m_taraiParent.transform.parent = m_fScondPanel.transform;
		m_taraiParent.transform.localPosition = Vector3.zero;
		m_taraiParent.transform.localScale = Vector3.one;
		
		//煙生成
		m_smokeObject = gameObject.AddComponent<SmokeObject>();
		m_smokeObject.m_sceneAtlas = m_gameAtlas;
		
		//ブラックオブジェクト
		m_blackObject = m_fScondPanel.AddComponent<BlackObject>();
		m_blackObject.m_sceneAtlas = m_gameAtlas;
		
		//値段
		m_valueParent = new GameObject("ValueParent");
		m_valueParent.transform.parent = m_commonPanel.transform;
		m_valueParent.transform.localPosition = Vector3.zero;
		m_valueParent.transform.localScale = Vector3.one;
		
		//BeerChopGauge
		m_chopGauge = m_commonPanel.AddComponent<BeerChopGauge>();
		m_chopGauge.m_sceneAtlas = m_beerAtlas;
		
		//スラッシュオブジェクト
		m_slashObject = m_commonPanel.AddComponent<SlashObject>();
		m_slashObject.m_sceneAtlas = m_gameAtlas;
		
		//BGM
		m_bgmName = "Beer_BGM";
		
		//SE読み込み
		m_sceneName = "Beer";
		
		//カメラ
		m_cameraCnt = 1.0f;
		
		//目標
		int stageNo = 5;
		m_targetObject.StageNo = stageNo;
		m_targetObject.TargetMax = 100;
		int difficult = GameDifficulty.NowDifficulty;
		
		//レベルフラグ
		if(!m_levelFlg)
		{
			//テーブル読み込み
			Entity_Difficulty ent_Diff = Resources.Load("Data/Difficulty") as Entity_Difficulty;
			// The difficulty row is difficult + stageNo * DifficultyMax. With stageNo 5, each
			// stage owns one block of DifficultyMax consecutive rows.
			m_targetObject.TargetMax = ent_Diff.param[difficult + (stageNo * GameDifficulty.DifficultyMax)].targetValue;
			int param = ent_Diff.param[difficult + (stageNo * GameDifficulty.DifficultyMax)].param1;
			// param1 is an int, but division by 40.0f keeps fractions: param1 20 gives 2.0 + 0.5 =
			// 2.5.
			m_scrollSpeed = SPD_BASIC + param / 40.0f;
			m_startDelayFlg = ent_Diff.param[difficult + (stageNo * GameDifficulty.DifficultyMax)].param2 == 1;
		}
		else
		{
			// Level mode has no target display, and speed grows with level in step 11 instead.
			Destroy(m_targetObject.gameObject);
			m_scrollSpeed = SPD_BASIC;
			m_resultObject.StageNo = stageNo;
		}
	}
	
	//Update
	void Update()
	{
		if(!MyNavigater.Instance.FadeFlg)
		{
			base.Update();
			if(m_startCallFlg)
			{
				// m_startCallFlg is consumed once: three smoke bursts and the water particles
				// start, then the flag is cleared.
				m_smokeObject.appSmoke(new Vector3(0.0f,-320.0f,0.0f));
				m_smokeObject.appSmoke(new Vector3(0.0f,-190.0f,0.0f));
				m_smokeObject.appSmoke(new Vector3(0.0f, 0.0f, 0.0f));
				m_waterParticle.particleSystem.Play();
				m_startCallFlg = false;
			}
			
			if(m_startFlg)
			{
				switch(m_beerMode)
				{
				case 0:
					//空き瓶
					m_beerBottleObject.appBeerBottle();
					m_chopGauge.appBeerChopGauge();
					// With the delay flag set, step 1 waits a random 0 to 2 seconds. Otherwise
					// step 1 is skipped.
					if(m_startDelayFlg)
					{
						m_beerMode++;
						m_startDelayCnt = Random.Range(0.0f,2.0f);
					}
					else
					{
						m_beerMode+=2;
					}
					break;
					
				case 1:
					m_startDelayCnt -= Time.deltaTime;
					if(m_startDelayCnt <= 0.0f)
					{
						m_startDelayCnt = 0.0f;
						m_beerMode++;
					}
					break;
					
				case 2:
					// A true result means the bottle scrolled past without a chop. m_beerCnt is
					// preset to 1.0 so step 8 drops the tub on the very next frame.
					if(m_beerBottleObject.updateBeerBottle(m_scrollSpeed))
					{
						m_beerCnt = 1.0f;
						m_power = 0;
						m_beerMode = 8;
					}
					else
					{
						//開け演
						m_chopGauge.updateChopGauge(m_beerBottleObject.checkXRatio());
						
						//チョップ
						if(TouchInput.checkTouch())
						{
							//タッチチェック
							Vector3 inputPos = TouchInput.checkTouchPosition();
							// The ray hits colliders only within 12 units. A touch that hits
							// nothing counts as a chop.
							Ray ray = m_commonCamera.ScreenPointToRay(inputPos);
							RaycastHit hit = new RaycastHit();
							if(!Physics.Raycast(ray, out hit, 12.0f))
							{
								//チョップ
								m_girlAnimator.playBodyAnimation("Attack_01");
								m_girlAnimator.playHeadAnimation("Attack");
								
								//空き瓶のポジションで分岐
								m_power = m_beerBottleObject.checkPower();
								// Power 5 goes through the hit-stop in step 3 and the camera in
								// step 4 before the effects. Power 0 goes to the miss branch. Any
								// other value jumps straight to the effects.
								switch(m_power)
								{
								case 5:			//大成功
									m_beerMode = 3;
									break;
									
								case 0:			//空振り
									m_beerMode = 7;
									break;
									
								default:		//失敗
									m_beerMode = 5;
									break;
								}
								m_chopGauge.stopThumb();
								m_waterParticle.particleSystem.Pause();
							}
							else
							{
								//ファイナライザーチェック
								if(m_lifeBar.FinisherMode == 1)
								{
									GameObject target = hit.collider.gameObject;
									// The finisher fires only when the hit collider is the life
									// bar's finisher collider while FinisherMode is 1. Other hits
									// do nothing.
									if(target.GetComponent<BoxCollider>() == m_lifeBar.FinisherCollider)
									{
										//ファイナライザー演出
										m_power = 5;
										m_beerMode = 10;
										m_girlAnimator.playBodyAnimation("Attack_01");
										m_girlAnimator.playHeadAnimation("Attack");
										m_girlAnimator.changeHandTrailEnable(true);
										
										m_lifeBar.finisherBanish();
										m_lifeBar.FinisherMode = 2;
										m_finisherFlg = true;
										resetGainCount();
										m_waterParticle.particleSystem.Pause();
									}
								}
							}
						}
					}
					break;
					
				case 3:				//大成功演出
					m_beerCnt += Time.deltaTime;
					// A short hit-stop of 0.15 seconds before the animation freezes and the screen
					// darkens. Step 10 does the same for the finisher.
					if(m_beerCnt >= FINISHER02_WAIT)
					{
						m_girlAnimator.stopAnimation();
						m_blackObject.setActive(true);
						m_beerCnt = 0.0f;
						m_beerMode++;
					}
					break;
					
				case 4:
					m_finisherCamera.GetComponent<ChopCamera>().startCameraWork();
					m_beerMode++;
					break;
					
				case 5:				//失敗演出
					m_girlAnimator.restartAnimation();
					m_blackObject.setActive(false);
					
					//SE
					Singleton<SoundPlayer>.instance.playSE("Air_Cut");
					// Random.Range(1,3) on ints returns 1 or 2, so normal hits use voice Cut01 or
					// Cut02 and only power 5 uses Cut03.
					if(m_power == 5)
					{
						Singleton<SoundPlayer>.instance.playVoice("Cut03");
					}
					else
					{
						Singleton<SoundPlayer>.instance.playVoice("Cut0" + Random.Range(1,3));
					}
					
					//空きビン割れ演出
					m_beerBottleObject.startBreak(m_power);
					successProcess(m_power,m_finisherFlg);
					//パーティクル
					float bPosX = m_beerBottleObject.BottlePosition.x / 120;
					m_beerParticle.transform.localPosition = new Vector3(bPosX,7.0f,-6.0f);
					ParticleSystem ptSys = m_beerParticle.particleSystem;
					// The particle count grows with power: power 3 allows 240 particles.
					ptSys.maxParticles = m_power*80;
					ptSys.Play();
					// Finisher and top-power chops use the particle slash. Other hits draw a flat
					// slash sprite after a 0.2 second delay.
					if(m_finisherFlg || m_power == 5)
					{
						//パーティクル
						m_slashParticle.particleSystem.Play();
					}
					else
					{
						//スラッシュ
						m_slashObject.SlashPosition = new Vector3(0.0f,-120.0f,0.0f);
						m_slashObject.SlashScale = new Vector3(520.0f,18.0f,1.0f);
						m_slashObject.SlashDelay = 0.2f;
						m_slashObject.appSlash(false);
					}
					
					//大成功
					if(m_power == 5)
					{
						//値段
						appValue();
					}
					
					m_beerMode++;
					break;
					
				// After a hit, 1 second passes and then step 9 runs, skipping the tub drop in step
				// 8.
				case 6:
					m_beerCnt += Time.deltaTime;
					if(m_beerCnt >= 1.0f)
					{
						m_beerCnt = 0.0f;
						m_beerMode = 9;
						m_waterParticle.particleSystem.Play();
					}
					break;
					
				case 7:				//空振り演出
					m_girlAnimator.restartAnimation();
					m_blackObject.setActive(false);
					
					//SE
					Singleton<SoundPlayer>.instance.playSE("Air_Cut");
					Singleton<SoundPlayer>.instance.playVoice("Cut0" + Random.Range(1,3));
					m_beerMode++;
					break;
					
				case 8:
					m_beerCnt += Time.deltaTime;
					// A miss reaches this step with m_beerCnt at 0 and waits a full second. A
					// bottle that passed arrives at 1.0 and the tub drops at once.
					if(m_beerCnt >= 1.0f)
					{
						//桶演出
						taraiFallFunction();
						m_beerCnt = 0.0f;
						m_beerMode++;
						if(!m_deadFlg)
						{
							m_waterParticle.particleSystem.Play();
						}
						else
						{
							m_waterParticle.particleSystem.Pause();
						}
					}
					break;
					
				case 9:
					//空き瓶消える
					if(m_beerBottleObject.updateBeerBottle(10.0f))
					{
						m_beerBottleObject.destroyBeerBottle();
						//ファイナライザーなら仕様済みにする
						if(m_finisherFlg)
						{
							// The finisher is spent only after its bottle is gone, which resets
							// the finisher level.
							m_finisherFlg = false;
							m_lifeBar.resetFinisherLevel();
						}
						
						m_beerMode = 11;
					}
					break;
					
				case 10:			//ファイナライザー演出
					m_beerCnt += Time.deltaTime;
					if(m_beerCnt >= FINISHER02_WAIT)
					{
						m_girlAnimator.stopAnimation();
						m_blackObject.setActive(true);
						m_beerCnt = 0.0f;
						m_beerMode = 4;
					}
					break;
					
				case 11:			//MODERESET
					//チョップゲージ消す
					if(m_beerCnt == 0.0f)
					{
						// m_beerCnt enters this step at 0 from steps 6 and 8, so the fade starts
						// only on the first frame here.
						m_chopGauge.fadeoutChopGauge();
					}
					
					m_beerCnt += Time.deltaTime;
					if(m_beerCnt >= 0.3f)
					{
						//管理
						if(m_levelFlg)
						{
							//レベルアップ
							m_lvCount += m_power;
							// Progress adds the chop power: four power-5 chops reach 20. Misses
							// and passed bottles add 0.
							if(m_lvCount >= LVUP_COUNT)
							{
								// The excess carries over: a count of 23 leaves 3 after a
								// level-up.
								m_lvCount -= LVUP_COUNT;
								//レベルアップ
								addLevelUp();
								//スクロールスピードアップ
								m_scrollSpeed = SPD_BASIC + m_level * SPD_DIFF;
								//Delayフラグ
								if(!m_startDelayFlg)
								{
									// At speed 2.0 + level * 0.2, level 15 scrolls at 5.0, the
									// point where the random delay also turns on.
									if(m_level >= DELAY_START_LV)
									{
										m_startDelayFlg = true;
									}
								}
							}
						}
						m_beerCnt = 0.0f;
						m_beerMode = 0;
					}
					break;
				}
				
				// This is checked after the switch on every frame, so a death or the end of the
				// round stops the loop and calls endCall once.
				if(m_endFlg || m_deadFlg)
				{
					m_startFlg = false;
					endCall();
				}
			}
			
			//待機アニメーションチェック
			if(!m_deadFlg)
			{
				checkIdleAnimation();
			}
			
			//回復
			gainLife(FINISHER_CNT,MINUS_LIFE,new Vector3(0.1f,4.5f,-14.0f));
		}
	}
	
	//桶演出
	private void taraiFallFunction()
	{
		fallTarai(new Vector3(0,240,0),new Vector3(1.5f,1.5f,1.0f));
		// minusLife's result becomes the dead flag, which decides the water particles in step 8
		// and ends the loop.
		m_deadFlg = m_lifeBar.minusLife(MINUS_LIFE);
		if(m_deadFlg)
		{
			deadAnimation(new Vector3(0.0f,120.0f,0.0f),false);
		}
		banishComboCount();
		
		//ファイナライザー中にファイナの値を取り戻したら止める
		if(m_lifeBar.LifePoint == 3)
		{
			// FinisherMode is cleared whenever life is at 3 after the tub hits.
			m_lifeBar.FinisherMode = 0;
		}
	}
	
	//アイドルチェック
	private void checkIdleAnimation()
	{
		// The idle animation is crossfaded back in only once the current body animation's
		// BodyTime[0] reaches 1.0. The hand trail is turned off at the same time.
		if(!m_girlAnimator.checkBodyAnimationIsPlaying("Attack_Idle"))
		{
			if(m_girlAnimator.BodyTime[0] >= 1.0f)
			{
				m_girlAnimator.changeBodyAnimation("Attack_Idle",0.8f);
				m_girlAnimator.changeHeadAnimation("Idle",0.8f);
				m_girlAnimator.changeHandTrailEnable(false);
			}
		}
	}
	
	//成功時
	private void successProcess(int power, bool finisher)
	{
		int fLevel = m_lifeBar.FinisherLevel;
		//スコア
		int point = (power*5 + m_comboCnt*3) * (finisher ? fLevel : 1);
		addScorePoint(point);
		//コンボ
		appComboCount(Vector3.zero);
		//カウントループ
		int count = finisher ? fLevel : 1;
		Vector3 sPos = m_beerBottleObject.BottlePosition;
		// This adds power × count target entries. The finisher level repeats each column.
		for(int i=0;i < power;i++)
		{
			for(int j=0;j<count;j++)
			{
				// Power 5 spreads the entries at x offsets -160, -80, 0, 80 and 160 from the
				// bottle, with delays of 0.1 to 0.5 seconds.
				addTargetCount(sPos + new Vector3(-160 + (80*i),0,0),FINISHER_WAIT + i*FINISHER_WAIT, 0);
			}
		}
	}
	
	//値段
	private void appValue()
	{
		GameObject valueObject = new GameObject("Value");
		valueObject.transform.parent = m_valueParent.transform;
		valueObject.transform.localPosition = new Vector3(-400.0f,-60.0f,0.0f);
		valueObject.transform.localScale = Vector3.one;
		ChopValueObject chopValue = valueObject.AddComponent<ChopValueObject>();
		chopValue.m_sceneAtlas = m_gameAtlas;
		chopValue.appValue();
	}
}
