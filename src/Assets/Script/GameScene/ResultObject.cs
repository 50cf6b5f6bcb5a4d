/*
 * Runs the result screen after a stage. appResult draws the backdrop, title and a six-digit total.
 * When the first digit has faded in, Update steps through a numbered sequence: stage score, star
 * effect, difficulty effect, clear score, best-speed record, new-record sprite, bonus effect, then
 * EndFlg. Each score is counted up on the total before the sequence moves on, and a step whose
 * value or flag is unset is skipped. The setters are read only as the sequence reaches them.
 * m_resultCnt is a timer shared by the waiting steps, and m_resultDepth gives each new sprite a
 * higher draw depth.
 */
using UnityEngine;

public class ResultObject : SpriteObject
{
    /// <summary>
	///  Ê}l[WŠž
	/// </summary>

	private PointSprite m_pointSprite;							// XRAi[Xv
    /// <summary>
    /// Value currently drawn by m_pointSprite; updateResult steps it toward m_allPoint.
    /// </summary>
    private int         m_renderPoint       = 0;                // Q[_ÌXRAeLXg
    private int         m_point             = 0;                // loXRAÌÊ
    private int         m_clearPoint        = 0;                // NAgXÌXRAÊ
    /// <summary>
    /// Sum of every score passed to appResultWord, and the target of the count-up.
    /// </summary>
    private int         m_allPoint          = 0;                // XRAÌZÊ
    private int         m_starPoint         = 0;                // Zo½X^[Ì®³iZó¬j

    private bool		m_startFlg			=	false;			// ¡sJnµÄ¢é©tO
    private bool		m_endFlg			=	false;			// ¡s~ßÄ¢é©tO
    private float		m_resultCnt			=	0.0f;			// Jnµoßptbv
    /// <summary>
    /// Step index of the Update sequence, 0 to 13. A step with nothing to show adds 2 or more to
    /// skip its own waiting steps.
    /// </summary>
    private int			m_resultMode		=	0;				// ÝX[h
    private bool		m_bonusFlg			=	false;			// ¡sXe[WÌoÊtO

    private bool        m_difficultyFlg     = false;            // ïÉpüªºµÄ¢é©Ì»êsÌtO
    private int         m_oldLv             = 0;                // XX­0¢éóµ
    private int         m_nowLv             = 0;                // »Xã

    private GameObject	m_addParent;								// ÁXRAELgÌe
    private GameObject	m_addWord;									// ÁXRAEEh
	private PointSprite	m_addSprite;								// ÁXRAEXv
    private StarDirection m_starDirect;                             // ð¬XRA¤o½Ì­3a½èÌÁô

    private GameObject  m_bestWord;                                 // xXgXRAEEh
    private GameObject  m_bestOld;                                  // ÂXRA
    private GameObject  m_bestNow;                                  // »XRA
    private GameObject  m_bestArrow;                                // øXRA
    private ParticleSystem m_diffParticle;
    
    /// <summary>
    /// Starting draw depth; each sprite created here takes the next value through m_resultDepth++.
    /// </summary>
    private int		m_resultDepth	=	2000;							// XRAüÊ[x
    
    /// <summary>
    /// -1 means no stage number was given, which makes step 7 skip the best-speed steps 8 to 10.
    /// </summary>
    private int         m_stageNo       = -1;                       // ~Ú®ÍQi-1j

    /// <summary>
    /// Word sizes by type: index 0 for the stage score word, 1 for the clear score word and 2 for
    /// the best-speed word.
    /// </summary>
    private Vector3[] WORD_SIZE     = { new Vector3(140.0f, 40.0f, 1.0f), new Vector3(260.0f, 40.0f, 1.0f), new Vector3(260.0f, 40.0f, 1.0f) };
    private Vector3 ARROW_SIZE      = new Vector3(26.0f, 62.0f, 0.0f);
    private Vector3 WORD_POSITION   = new Vector3(0.0f, 70.0f, 0.0f);
    private Vector3 BEST_POSITION   = new Vector3(-240.0f, -120.0f, 0.0f);

    void Update()
    {
        // Nothing happens until startUpdate runs at the end of appResult's digit fade-in.
        if (!m_startFlg)
        {
            return;
        }

        switch (m_resultMode)
        {
            case 0:
				// A zero stage score skips both its display and its waiting step 1.
				if (m_point != 0)
				{
					appResultWord(0, m_point);
					m_resultMode++;
				}
				else
				{
					m_resultMode	+= 2;
				}
                break;
            case 1:
				// Waits until destroyResultWord has removed the score word (a destroyed Unity
				// object compares equal to null) and the count-up has caught up.
				if (m_addParent == null && !updateResult())
				{
					if (m_point != 0)
					{
                        NinjaPointManager.Instance.addPoint(m_point, false); // êÊÉoXgXRAXV
                    }
					m_resultMode++;
				}
				break;
            case 2:
                // loX^[
                if (m_starPoint != 0)
                {
                    // The star effect is loaded from Resources and given the star count. With no
                    // stars, the sequence jumps straight to step 5.
                    GameObject objStarDirect    = GameObject.Instantiate(Resources.Load("Effect/StarDirection")) as GameObject;
                    m_starDirect                = objStarDirect.GetComponent<StarDirection>();
                    m_starDirect.m_starCount    = m_starPoint;
                    m_resultMode++;
                }
                else
                {
                    m_resultMode += 3;
                }
                break;
            case 3:
                // X^[Ìï
                if (TouchInput.checkTouch())
                {
                    // A touch asks the star effect to skip ahead, but this step still waits for
                    // its EndFlg.
                    m_starDirect.skipDirection();
                }

                // X^[Ç
                if (m_starDirect.EndFlg)
                {
                    // SÉXgbvÇ«ÌX^[ÌìªI¹ÁÄ©çÇ¢Ä¨érËü`[ÌHv

                    // pxüª[h¢é©
                    if (m_difficultyFlg)
                    {
                        m_resultMode++;

                        // úüªÌütðì¬ê¬
                        GameObject objDifficulty = GameObject.Instantiate(Resources.Load("Effect/Eff_Difficulty")) as GameObject;
                        // The difficulty particles share the fixed position used for the bonus
                        // particles; step 4 waits 3 s and then destroys the particle's parent
                        // object.
                        objDifficulty.transform.localPosition = new Vector3(1800.0f, -1800.0f, -1.5f);
                        m_diffParticle = objDifficulty.transform.FindChild("par1").particleSystem;
                        m_diffParticle.Play();

                        Singleton<SoundPlayer>.instance.playSE("LvUp");

                        m_resultCnt = 0.0f;
                    }
                    else
                    {
                        // Without a difficulty flag, step 4 is skipped.
                        m_resultMode += 2;
                    }
                }
                break;
            case 4:
                // úüªüÌ½èü£µÇñ­
                m_resultCnt += Time.deltaTime;
                if (m_resultCnt >= 3.0f)
                {
                    m_resultCnt = 0.0f;

                    // úüªïüït­pj¿ierr´nHv
                    Destroy(m_diffParticle.transform.parent.gameObject);

                    m_resultMode++;
                }
                break;
            case 5:
				// NAXRAÊ
				if (m_clearPoint != 0)
				{
					appResultWord(1, m_clearPoint);
					m_resultMode++;
				}
				else
				{
					m_resultMode	+= 2;
				}
				break;
			case 6:
				// The same wait as step 1, here for the clear score.
				if (m_addParent == null && !updateResult())
				{
					if (m_clearPoint != 0)
					{
						NinjaPointManager.Instance.addPoint(m_clearPoint, false); // êÊÉoXgXRAXV
					}
					m_resultMode++;
				}
				break;
            case 7:
                // X[hXR¾ÉµÄ²«NAÊ
                if (m_stageNo != -1)
                {
                    appBestSpdWord();
                    // The stored record is replaced only when this run's level is higher;
                    // otherwise m_nowLv takes the stored value. With 4 stored and 6 now, 6 is
                    // saved. With 6 stored and 4 now, both shown values are 6 and step 9 finds no
                    // new record.
                    m_oldLv = SaveData.loadTrainingRecord(m_stageNo);
                    if (m_oldLv < m_nowLv)
                    {
                        SaveData.saveTrainingRecord(m_stageNo, m_nowLv);
                    }
                    else
                    {
                        m_nowLv = m_oldLv;
                    }
                    m_resultMode++;
                }
                else
                {
                    // Without a stage number, steps 8 to 10 are skipped and the sequence resumes
                    // at the bonus step.
                    m_resultMode += 4;
                }
				break;
            case 8:
                // ²«NA
                if (!updateBestSpdLv())
                {
                    // updateBestSpdLv uses m_resultCnt as its clock, so the timer is zeroed once
                    // all three of its elements exist.
                    m_resultCnt = 0.0f;
                    m_resultMode++;
                }
                break;
            case 9:
                // ¡XRA^ ï¿­¤éÉ
                m_resultCnt += Time.deltaTime;
                if (m_resultCnt >= 1.0f)
                {
                    m_resultCnt = 0.0f;

                    // Only a strictly higher level gets the new-record sprite. It shrinks from
                    // 1024 x 192 to 256 x 48 in 0.25 s while fading in, and plays a sound when the
                    // scale tween ends.
                    if (m_oldLv < m_nowLv)
                    {
                        GameObject objNewRecord = new GameObject();
                        UISprite spriteNewRecord = createObjectSprite(objNewRecord, "NewRecord", "res_record", m_resultDepth++);

                        objNewRecord.transform.parent = this.gameObject.transform;
                        objNewRecord.transform.localPosition = BEST_POSITION + new Vector3(440.0f, 0.0f, 0.0f);
                        objNewRecord.transform.localScale = new Vector3(1024.0f, 192.0f, 1.0f);
                        spriteNewRecord.alpha = 0.0f;

                        TweenAlpha.Begin(objNewRecord, 0.1f, 1.0f);
                        TweenScale tscNewRecord = TweenScale.Begin(objNewRecord, 0.25f, new Vector3(256.0f, 48.0f, 1.0f));
                        tscNewRecord.eventReceiver = this.gameObject;
                        tscNewRecord.callWhenFinished = "playRecordSE";

                        m_resultMode++;
                    }
                    else
                    {
                        m_resultMode += 2;
                    }
                }
                break;
            case 10:
                // óÊÒÌüÔü®·é­
                m_resultCnt += Time.deltaTime;
                if (m_resultCnt >= 0.75f)
                {
                    m_resultCnt = 0.0f;
                    m_resultMode++;
                }
                break;
            case 11:
                // {[iXð¤o÷ÌïÊ
                if (m_bonusFlg)
                {
                    // Bonus particles play at a fixed position, and step 12 then waits 0.5 s.
                    appBonusParticle(new Vector3(1800.0f, -1800.0f, -1.5f));
                    Singleton<SoundPlayer>.instance.playSE("LvUp");
                    m_resultMode++;
                }
                else
                {
                    m_resultMode += 2;
                }
                break;
            case 12:
                m_resultCnt += Time.deltaTime;
                if (m_resultCnt >= 0.5f)
                {
                    m_resultCnt = 0.0f;
                    m_resultMode++;
                }
                break;
            case 13:
                // 1bÁroNÅI¹
                m_resultCnt += Time.deltaTime;
                // The last step ends after 1 s or on the first touch; EndFlg then reports that the
                // result screen has finished.
                if (m_resultCnt >= 1.0f || TouchInput.checkTouch())
                {
                    m_resultCnt = 0.0f;
                    m_endFlg    = true;
                    m_resultMode++;
                }
                break;
        }
    }

    //==================================================
    /// <summary>
    /// úüôw¢XRAÌXe[WüÊ[ð¦·
    /// </summary>
    public void appResult()
    {
        // XRAÌwiF½Fð¬
        GameObject objResultBack = new GameObject();
        // The half-transparent black backdrop starts at zero width at x -640 and over 0.5 s grows
        // to 1280 x 480 while moving to the centre.
        UISprite spriteResultBack = createObjectSprite(objResultBack, "ResultBack", "black", m_resultDepth++);

        // XveAÌÏXAüªiõú»j
        spriteResultBack.alpha = 0.5f;
        spriteResultBack.transform.parent = this.gameObject.transform;
        spriteResultBack.transform.localPosition = new Vector3(-640.0f, 0.0f);
        spriteResultBack.transform.localScale = new Vector3(0.0f, 480.0f, 1.0f);

        // ¤ÍÊÉpÌgåEü®
        TweenScale.Begin(objResultBack, 0.5f, new Vector3(1280.0f, 480.0f, 1.0f));
        TweenPosition.Begin(objResultBack, 0.5f, Vector3.zero);

        //======================================================================
        // XRAÌwÉÆèwit[}bNXC^[[Xe[WuXRAvÌXvð´³¹é
        appScaleSprite(new Vector3(0.0f, 160.0f, 0.0f), "Result_Word", "ob_result", 480.0f, 96.0f, 0.4f, 0.5f);

        //======================================================================
        // XRAÌZoiq
        GameObject objResultPoint = new GameObject("ResultPoint");
        // The total counter is a child PointSprite with six places, drawn at twice size and
        // starting from m_renderPoint, which is 0 on the first call.
        objResultPoint.transform.parent = this.gameObject.transform;
        objResultPoint.transform.localPosition = new Vector3(140.0f, 0.0f, 0.0f);
        objResultPoint.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
        m_pointSprite = objResultPoint.AddComponent<PointSprite>();
        m_pointSprite.m_pointNum = m_renderPoint;
        m_pointSprite.m_placeNum = 6;
        m_pointSprite.m_startDepth = m_resultDepth++;
        m_pointSprite.m_sceneAtlas = m_sceneAtlas;
        m_pointSprite.m_markFlg = true;
        m_pointSprite.appSpritePoint();

        // XRAÌèoiXvÌFÏXAüªiõú»j
        bool firstFlg = true;
        // Every digit fades in over 0.5 s after a 1.5 s delay. Only the first digit gets the
        // startUpdate callback, so the sequence is started once.
        foreach (UISprite spr in objResultPoint.GetComponentsInChildren<UISprite>())
        {
            spr.alpha = 0.0f;

            TweenAlpha twspr = TweenAlpha.Begin(spr.gameObject, 0.5f, 1.0f);
            twspr.method = UITweener.Method.EaseIn;
            twspr.delay = 1.5f;

            // êªJn
            if (firstFlg)
            {
                twspr.eventReceiver     = this.gameObject;
                twspr.callWhenFinished  = "startUpdate";
                firstFlg                = false;
            }
        }
    }   // appResult()

    void startUpdate()
    {
        m_startFlg = true;
    }    // startUpdate()

    //==================================================
    /// <summary>
    /// XRAÌogÉÆ£²(_[Û)ðA¦·
    /// </summary>
    /// <param name="type">0.êÊ 1.EÍ,ÔЯé</param>
    /// <param name="point">oµ½Ìs_</param>
    private void appResultWord(int type, int point)
    {
        //==========================================================
        // êñ¶¬µÄZirèoÌêpeÏj
        m_addParent = new GameObject("AddParent");
        m_addParent.transform.parent = this.gameObject.transform;
        m_addParent.transform.localPosition = WORD_POSITION + new Vector3(140.0f, 0.0f, 0.0f);
        m_addParent.transform.localScale = Vector3.one;

        // wbh
        m_addWord = new GameObject();
        // Type 0 selects sprite "res_score01" and WORD_SIZE[0]; type 1 selects "res_score02" and
        // WORD_SIZE[1].
        UISprite addWordSpr = createObjectSprite(m_addWord, "AddWord", "res_score0" + (type + 1), m_resultDepth++);
        addWordSpr.alpha = 0.0f;
        m_addWord.transform.parent = m_addParent.transform;
        // The word is shifted left by half its width, for example -70 for the 140-wide stage word;
        // the digits sit 175 units to the right.
        m_addWord.transform.localPosition = new Vector3(-WORD_SIZE[type].x / 2, 0.0f, 0.0f);
        m_addWord.transform.localScale = WORD_SIZE[type];

        // hÌ¾³ÌÏpÌÊ
        TweenAlpha.Begin(m_addWord, 0.3f, 1.0f);

		// XRAÌèoi
		GameObject pointObj		=	new GameObject("word");
		pointObj.transform.parent			= m_addParent.transform;
		pointObj.transform.localPosition	= new Vector3(175,0,0);
		pointObj.transform.localScale		= Vector3.one;
        m_addSprite = pointObj.AddComponent<PointSprite>();
        m_addSprite.m_pointNum = point;
        m_addSprite.m_placeNum = 6;
        m_addSprite.m_startDepth = m_resultDepth++;
        m_addSprite.m_sceneAtlas = m_sceneAtlas;
		m_addSprite.m_markFlg = true;
        m_addSprite.appSpritePoint();

        // XRAÌèoiXvÌFÏXAüªiõú»j
		foreach (UISprite spr in pointObj.GetComponentsInChildren<UISprite>())
        {
            spr.alpha = 0.0f;

            // XRAÌèoÛ©ªiq
            TweenAlpha.Begin(spr.gameObject, 0.3f, 1.0f);
        }

        // ¤ÍÊÉpÌÚ®
        TweenPosition tpoResultWord = TweenPosition.Begin(m_addParent, 0.5f, WORD_POSITION);
        tpoResultWord.eventReceiver = this.gameObject;
        tpoResultWord.callWhenFinished = "banishResultWord";

        //=================================
        m_allPoint += point;
    }   // appResultWord()

    // úôÃ\¦ÉÄ¦·é
    private void banishResultWord()
    {
        // êÔ
        TweenPosition twpm = m_addParent.GetComponent<TweenPosition>();

        // ÚWIüªÌwè
        twpm.from = WORD_POSITION;
        // After a 1 s hold, the group slides to 140 units left of WORD_POSITION while each child's
        // alpha tween plays back to 0.
        twpm.to = WORD_POSITION + new Vector3(-140.0f, 0.0f, 0.0f);

        // [x­
        twpm.delay = 1.0f;

        // ¤ÍÊÉp
        twpm.Reset();
        twpm.Play(true);

        // XvÌÚ®ÆÏÂÒÉXeB}ÔðÄÇÉ·é
        foreach (TweenAlpha twa in m_addParent.GetComponentsInChildren<TweenAlpha>())
        {
            twa.delay = 1.0f;
            twa.Play(false);
        }

        // destroyResultWord ends the chain and lets step 1 or 6 move on.
        twpm.eventReceiver = this.gameObject;
        twpm.callWhenFinished = "destroyResultWord";
    }   // banishResultWord()

    private void destroyResultWord()
    {
        // Destroying m_addParent removes the word and its digits together.
        if (m_addParent != null) 
		{
        	GameObject.Destroy(m_addParent);
		}
    }   // destroyResultWord()

    private void appBestSpdWord()
    {
        // wbh
        m_bestWord = new GameObject();
        UISprite bestWordSpr = createObjectSprite(m_bestWord, "BestWord", "res_speed", m_resultDepth++);
        bestWordSpr.alpha = 0.0f;
        m_bestWord.transform.parent = this.gameObject.transform;
        // The word starts 120 units left of BEST_POSITION and slides to 20 units right of it in
        // 0.5 s.
        m_bestWord.transform.localPosition = BEST_POSITION - new Vector3(120.0f, 0.0f, 0.0f);
        m_bestWord.transform.localScale = WORD_SIZE[2];

        // ¤ÍÊÉpÌÊAÚ®
        TweenAlpha.Begin(m_bestWord, 0.3f, 1.0f);
        TweenPosition.Begin(m_bestWord, 0.5f, BEST_POSITION + new Vector3(20.0f, 0.0f, 0.0f));
    }

    private void appBestSpdLv(GameObject bestObj, int lv, Vector3 pos)
    {
        bestObj.transform.parent = this.gameObject.transform;
        // Each level number starts 60 units below its slot and rises into place over 0.25 s while
        // fading in; two places are drawn.
        bestObj.transform.localPosition = BEST_POSITION + pos - new Vector3(0.0f, 60.0f, 0.0f);
        bestObj.transform.localScale = Vector3.one;

        // ²«NAÊ
        PointSprite objPoint = bestObj.AddComponent<PointSprite>();
        objPoint.m_pointNum		= lv;
        objPoint.m_placeNum		= 2;
        objPoint.m_startDepth	= m_resultDepth++;
        objPoint.m_sceneAtlas	= m_sceneAtlas;
        objPoint.appSpritePoint();

        // XvÏX
        foreach (UISprite spr in bestObj.GetComponentsInChildren<UISprite>())
        {
            spr.alpha = 0.0f;

            // ÏÉÄÚ®
            TweenAlpha.Begin(spr.gameObject, 0.25f, 1.0f);
        }
        TweenPosition.Begin(bestObj, 0.25f, BEST_POSITION + pos);
    }

    private bool updateBestSpdLv()
    {
        // 1bÚÉ³µ³¼XRA
        m_resultCnt += Time.deltaTime;
        // One clock drives three timed reveals: the old level at 1 s, the arrow at 2 s and the new
        // level at 3 s. A null check makes each one appear only once, and the method returns true
        // until all three exist.
        if (m_resultCnt >= 1.0f && m_bestOld == null)
        {
            m_bestOld = new GameObject("BestOld");
            appBestSpdLv(m_bestOld, m_oldLv, new Vector3(200.0f, 0.0f, 0.0f));
        }

        // 2b¡óÀÆüuæ
        if (m_resultCnt >= 2.0f && m_bestArrow == null)
        {
            m_bestArrow = new GameObject();
            UISprite bestArrowSpr = createObjectSprite(m_bestArrow, "BestArrow", "res_arrow", m_resultDepth++);
            bestArrowSpr.alpha = 0.0f;
            m_bestArrow.transform.parent = this.gameObject.transform;
            m_bestArrow.transform.localPosition = BEST_POSITION + new Vector3(245.0f, 0.0f, 0.0f);
            m_bestArrow.transform.localScale = ARROW_SIZE;

            // ÏÉÄÚ®
            TweenAlpha.Begin(m_bestArrow, 0.25f, 1.0f);
        }

        // 3bó¬XRAÉÆÌÆ
        if (m_resultCnt >= 3.0f && m_bestNow == null)
        {
            m_bestNow = new GameObject("BestNow");
            appBestSpdLv(m_bestNow, m_nowLv, new Vector3(320.0f, 0.0f, 0.0f));
        }

        // NAXRAÆüÀÆ¡XRAìªèª¡çÈ©Áª¿çAüuæÄÈ¢Ì©ð[qH¨
        if (m_bestOld != null && m_bestNow != null && m_bestArrow != null)
            return false;
        else
            return true;
    }

    //==================================================
    // XRAÌXXV
	private bool updateResult()
	{
        // ½Ì¼»[h¿ían
        if (TouchInput.checkTouch())
        {
            // A touch jumps the count straight to the total; the comparison below then fails and
            // the method returns false.
            m_renderPoint = m_allPoint;
            m_pointSprite.changePointSprite(m_renderPoint);
            Singleton<SoundPlayer>.instance.playSE("Click");
        }

        // XRAlªª¡ÌîïÔÉZá¹ÉgÁÅèÈ¢È çÈçÈ¢
		if (m_renderPoint != m_allPoint)
		{
			// The step size shrinks as the gap closes: a gap above 19999 moves 10000, above 1999
			// moves 1000, above 199 moves 100, above 19 moves 10, otherwise 1. Counting from 0 to
			// 250 goes 100, 110, 120 … 240, then 241 … 250, one step per frame with a click sound
			// each.
			if (m_renderPoint > m_allPoint)
			{
				if (m_renderPoint-19999	> m_allPoint)
				{
					m_renderPoint -= 10000;
				}
				else if (m_renderPoint-1999	> m_allPoint)
				{
					m_renderPoint -= 1000;
				}
				else if (m_renderPoint-199	> m_allPoint)
				{
					m_renderPoint -= 100;
				}
				else if (m_renderPoint-19	> m_allPoint)
				{
					m_renderPoint -= 10;
				}
				else
				{
					m_renderPoint -= 1;
				}
			}
			else
			{
				if (m_renderPoint+19999	< m_allPoint)
				{
					m_renderPoint += 10000;
				}
				else if (m_renderPoint+1999	< m_allPoint)
				{
					m_renderPoint += 1000;
				}
				else if (m_renderPoint+199	< m_allPoint)
				{
					m_renderPoint += 100;
				}
				else if (m_renderPoint+19	< m_allPoint)
				{
					m_renderPoint += 10;
				}
				else
				{
					m_renderPoint += 1;
				}
			}
            m_pointSprite.changePointSprite(m_renderPoint);
            Singleton<SoundPlayer>.instance.playSE("Click");
			
			// True keeps step 1 or 6 waiting.
			return true;
		}
		return false;
	}   // updateResult

    //==================================================
    /// <summary>
    /// Xvpð¶¬(Riü Üpú»Ì¹àùððá¤d)
    /// </summary>
    /// <param name="spritePos">Xvpð¶¬·éW</param>
    /// <param name="objName">Xvpððµ½Q[I[uWFNg¼(Prefab¶°)</param>
    /// <param name="sprName">UIAtlasApÌpÊ¼</param>
    /// <param name="width">`ælpæÌ¡ÌåêÌ©ßé</param>
    /// <param name="height">`ælpæÌcÌåêÌ©ßé</param>
    /// <param name="duration">ÚôÚ®ÔçÇêà·×úû²°ðµ½æê¦ð¤i1.0f¤j</param>
    /// <param name="delay">Xvp¶¬ÊÉRms[hª¶¬³êéÌ[x</param>
    private void appScaleSprite(Vector3 spritePos, string objName, string sprName, float width, float height, float duration, float delay)
    {
        GameObject scaleObj = new GameObject(); // e¶¬Ì»R
        UISprite scaleSpr = createObjectSprite(scaleObj, objName, sprName, m_resultDepth++);
        scaleSpr.alpha = 0.0f;

        // eIuWFNgÌÝè
        scaleObj.transform.parent = this.gameObject.transform;
        scaleObj.transform.localPosition = spritePos;
        // The sprite starts at three times its final size. After delay it shrinks to width x
        // height over duration while fading in over half that time. The title goes from 1440 x 288
        // to 480 x 96 over 0.4 s, starting after 0.5 s.
        scaleObj.transform.localScale = new Vector3(width * 3, height * 3, 1.0f);

        // TÌÏAàv
        TweenAlpha twa = TweenAlpha.Begin(scaleObj, duration * 0.5f, 1.0f);
        twa.delay = delay;

        // îTÌgåk¬A¬´½ÉÔððèó¾É½çR
        TweenScale tws = TweenScale.Begin(scaleObj, duration, new Vector3(width, height, 1.0f));
        tws.delay = delay;
    }

    /// <summary>
    /// {[êÌpÔðÄ¶·éiêpD»[póÌÎßj
    /// </summary>
    /// <param name="vecPos">`æÊu</param>
    private void appBonusParticle(Vector3 vecPos)
    {
        GameObject objBonus = GameObject.Instantiate(Resources.Load("Effect/Eff_BonusStage")) as GameObject;
        objBonus.transform.localPosition = vecPos;
        ParticleSystem ps = objBonus.GetComponentInChildren<ParticleSystem>();
        ps.Play();
        // The effect object is destroyed just before its particle system's duration runs out.
        Destroy(objBonus, ps.duration - 0.01f);
    }

    private void playRecordSE()
    {
        Singleton<SoundPlayer>.instance.playSE("Title01");
    }

    //==================================================
    public int	ResultPoint
	{
		// These setters are read by Update only as the sequence reaches each step.
		set
		{
			m_point	=	value;
		}
	}
	public int	ClearPoint
	{
		set
		{
			m_clearPoint	=	value;
		}
	}
    public int StarPoint
    {
        set
        {
            m_starPoint = value;
        }
    }
    public bool EndFlg
    {
        get { return m_endFlg; }
    }
    public bool BonusFlg
    {
        set { m_bonusFlg = value; }
    }
    public int StageNo
    {
        set { m_stageNo = value; }
    }
    public int BestNow
    {
        // This run's level; step 7 may replace it with the stored record.
        set { m_nowLv = value; }
    }
    public bool DifficultyFlg
    {
        set { m_difficultyFlg = value; }
    }
}
