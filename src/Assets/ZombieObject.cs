/*
 * Builds and animates a row of five zombie sprites that shrink toward the back, each with hidden
 * top and bottom halves and a blood splash used when it is cut. appZombie creates the sprites and
 * per-zombie cut state, cuttingZombie marks which zombies split and which topple, and Update
 * carries out those marks one zombie at a time with a short delay. destroyZombie removes all
 * sprites under the shared parent, and ZombieMain follows it with appZombie and fallZombie so a
 * new set bounces in from above. Update does nothing until appZombie has created the parent.
 */
using UnityEngine;

//ゾンビ

public class ZombieObject : SpriteObject {

    private const float PARENT_X = 0.0f;       //土台となるオブジェクトの角度
    private const float PARENT_Y = -12.0f;

    /// <summary>
    /// Length of every per-zombie array and the upper bound on cut power.
    /// </summary>
    private const int ZOMBIE_NUM = 5;         //ゾンビの数

    private const float ZOMBIE_W = 72.0f;      //ゾンビの標準の大きさ
    private const float ZOMBIE_H = 101.0f;
    private const float ZOMBIE_BH = 72.0f;     //下半分の大きさ
    private const float ZOMBIE_TH = 30.0f;     //上半分の大きさ

    private const float ZOMBIE_DIFF_W = 2.0f;  //ゾンビの大きさの補正値
    private const float ZOMBIE_DIFF_Y = 2.0f;  //ゾンビの高さの補正値

    private const float ZOMBIE_X = -78.0f;     //ゾンビの座標
    private const float ZOMBIE_Y = -13.0f;
    private const float ZOMBIE_BY = -27.5f;    //下半分座標

    /// <summary>
    /// Horizontal force range applied to a cut top or a toppled zombie; the vertical force is a
    /// fixed 80.
    /// </summary>
    private const float POWER_MIN = 120.0f;    //切れるときの力
    private const float POWER_MAX = 240.0f;

    private const float ZOMBIE_DELAY = 0.02f;   //カットするときのディレイ

    //ゾンビ関係
    private GameObject m_zombiesParent;
    private GameObject[] m_zombieObjects;
    private GameObject[] m_bottomObjects;
    private GameObject[] m_topObjects;
    private GameObject[] m_splashObjects;

    //ゾンビ切る用
    private int[] m_cutFlg = null;
    /// <summary>
    /// Per-zombie timer that counts up to that zombie's delay before its cut is applied.
    /// </summary>
    private float[] m_cutCount = null;

    private void Update(){

        if(m_zombiesParent != null){
            for(int i=0 ; i<ZOMBIE_NUM ; i++){
                if(m_cutFlg[i] != 0){
                    m_cutCount[i] += Time.deltaTime;
                    //うしろから切る
                    if(m_cutCount[i] >= ZOMBIE_DELAY*i){
                        switch(m_cutFlg[i]){
                            case 1:
                                // Splitting swaps the whole sprite for its two halves and splash;
                                // only the top gets a push, so the bottom half stays put.
                                m_zombieObjects[i].SetActive(false);

                                m_bottomObjects[i].SetActive(true);
                                m_topObjects[i].SetActive(true);
                                m_splashObjects[i].SetActive(true);

                                Rigidbody2D topBody = m_topObjects[i].GetComponent<Rigidbody2D>();
                                topBody.AddForce(new Vector2(Random.Range(POWER_MIN,POWER_MAX),80.0f));

                                break;

                            case 2:
                                Rigidbody2D zombieBody = m_zombieObjects[i].GetComponent<Rigidbody2D>();
                                // Turning off kinematic lets gravity and the added force throw the
                                // zombie while it spins and fades out.
                                zombieBody.isKinematic = false;
                                zombieBody.AddForce(new Vector2(Random.Range(POWER_MIN,POWER_MAX),80.0f));
                                TweenRotation.Begin(m_zombieObjects[i],0.5f,Quaternion.Euler(0.0f,0.0f,250.0f));
                                TweenAlpha.Begin(m_zombieObjects[i],0.3f,0.0f);

                                break;
                        }

                        m_cutFlg[i] = 0;
                        m_cutCount[i] = 0.0f;
                    }
                }
            }
        }

    }

    //---------------------------------------------------------------
    //　ゾンビ配置
    //---------------------------------------------------------------
    public void appZombie(){

        // The parent is created once and reused on later rebuilds, since destroyZombie removes
        // only its children.
        if(m_zombiesParent == null){
            m_zombiesParent = new GameObject("Zombies");
            m_zombiesParent.transform.parent = this.gameObject.transform;
            m_zombiesParent.transform.localPosition = new Vector3(PARENT_X,PARENT_Y,0.0f);
            m_zombiesParent.transform.localScale = Vector3.one;
        }

        //各オブジェクトの配置
        //大きさ情報
        m_zombieObjects = new GameObject[ZOMBIE_NUM];
        m_bottomObjects = new GameObject[ZOMBIE_NUM];
        m_topObjects = new GameObject[ZOMBIE_NUM];
        m_splashObjects = new GameObject[ZOMBIE_NUM];
        //切る用
        m_cutFlg = new int[ZOMBIE_NUM];
        m_cutCount = new float[ZOMBIE_NUM];

        float posX = ZOMBIE_X;
        for(int i=0 ; i<ZOMBIE_NUM ; i++){
            //Object作成
            m_zombieObjects[i] = new GameObject();
            //スプライト作成
            createObjectSprite(m_zombieObjects[i],"Zombie"+(i+1),"st06_zombie",6-i);
            //親子関係
            m_zombieObjects[i].transform.parent = m_zombiesParent.transform;
            //位置大きさ調整
            float scaleW = ZOMBIE_W - ZOMBIE_DIFF_W*i;
            float scaleH = (scaleW / ZOMBIE_W) * ZOMBIE_H;
            // Lowering by half the height difference and raising 2 per step gives zombie 0 y = -13
            // and zombie 1 y about -12.4.
            float posY = ZOMBIE_Y - (ZOMBIE_H-scaleH)/2 + ZOMBIE_DIFF_Y*i;
            m_zombieObjects[i].transform.localPosition = new Vector3(posX,posY,0.0f);
            m_zombieObjects[i].transform.localScale = new Vector3(scaleW,scaleH,1.0f);

            //当たり判定付加
            Rigidbody2D rgd = m_zombieObjects[i].AddComponent<Rigidbody2D>();
            rgd.mass = 1.0f;
            rgd.angularDrag = 0.05f;
            rgd.gravityScale = 1.0f;
            rgd.fixedAngle = true;
            // Kinematic keeps the standing zombie fixed until Update's toppling case releases it.
            rgd.isKinematic = true;

            //下半分スプライト
            m_bottomObjects[i] = new GameObject();
            //スプライト作成
            createObjectSprite(m_bottomObjects[i],"Zombie"+(i+1)+"_U","st06_zombie_b",6-i);
            //親子関係
            m_bottomObjects[i].transform.parent = m_zombiesParent.transform;
            //大きさ調整
            float scaleBH = (scaleW / ZOMBIE_W) * ZOMBIE_BH;
            // The bottom half follows the same scaling: for zombie 1 it is 70 high at y = -26.5.
            float posBY = ZOMBIE_BY - (ZOMBIE_BH-scaleBH)/2 + ZOMBIE_DIFF_Y*i;
            m_bottomObjects[i].transform.localPosition = new Vector3(posX,posBY,0.0f);
            m_bottomObjects[i].transform.localScale = new Vector3(scaleW,scaleBH,1.0f);

            m_bottomObjects[i].SetActive(false);

            //上半分スプライト
            m_topObjects[i] = new GameObject();
            //スプライト作成
            createObjectSprite(m_topObjects[i],"Zombie"+(i+1)+"_T","st06_zombie_t",6-i);
            //親子関係
            m_topObjects[i].transform.parent = m_zombiesParent.transform;
            //大きさ調整
            float scaleTH = (scaleW / ZOMBIE_W) * ZOMBIE_TH;
            // The top half sits two top heights above the bottom half's y, for example 32.5 for
            // zombie 0 with a top height of 30.
            float posTY = posBY + scaleTH*2;
            m_topObjects[i].transform.localPosition = new Vector3(posX,posTY,0.0f);
            m_topObjects[i].transform.localScale = new Vector3(scaleW,scaleTH,1.0f);

            //当たり判定付加
            Rigidbody2D rgdT = m_topObjects[i].AddComponent<Rigidbody2D>();
            rgdT.mass = 1.0f;
            rgdT.angularDrag = 0.05f;
            rgdT.gravityScale = 1.0f;
            // fixedAngle stops physics from turning the top; its turn comes from the rotation
            // tween instead.
            rgdT.fixedAngle = true;

            // The tweens are set up here, and since the object is hidden straight after, they play
            // out when Update activates it.
            TweenRotation.Begin(m_topObjects[i],0.5f,Quaternion.Euler(0.0f,0.0f,250.0f));
            TweenAlpha.Begin(m_topObjects[i],1.0f,0.0f);

            m_topObjects[i].SetActive(false);


            //スプラッシュスプライト
            m_splashObjects[i] = new GameObject();
            //スプライト作成
            createObjectSprite(m_splashObjects[i],"Splash"+(i+1),"splash_blood");
            //親子関係
            m_splashObjects[i].transform.parent = m_zombiesParent.transform;
            //大きさ調整
            m_splashObjects[i].transform.localPosition = new Vector3(posX,posY,0.0f);
            m_splashObjects[i].transform.localScale = new Vector3(0.0f,0.0f,0.0f);
            // The splash grows from zero to 351 over 0.3 seconds and starts fading after 0.1
            // seconds.
            TweenScale.Begin(m_splashObjects[i],0.3f,new Vector3(351.0f,351.0f,0.0f));
            TweenAlpha sA = TweenAlpha.Begin(m_splashObjects[i],0.2f,0.0f);
            sA.delay = 0.1f;

            m_splashObjects[i].SetActive(false);


            // Zombies overlap by a quarter of their width: x runs -78, -24, 28.5 and so on.
            posX += scaleW*0.75f;
        }
    }

    //---------------------------------------------------------------
    //　ゾンビ透明化
    //---------------------------------------------------------------
    public void alphaZombie(){

        //ゾンビの配置
        float posX = ZOMBIE_X;
        for(int i=0 ; i<ZOMBIE_NUM ; i++){

            UISprite uiSprite = m_zombieObjects[i].GetComponent<UISprite>();
            // Starts each zombie invisible and fades it to full opacity over one second after a
            // 0.2 second delay.
            uiSprite.alpha = 0.0f;
            TweenAlpha tAlpha = TweenAlpha.Begin(m_zombieObjects[i],1.0f,1.0f);
            tAlpha.delay = 0.2f;

        }
    }

    //---------------------------------------------------------------
    //　ゾンビ再配置
    //---------------------------------------------------------------
    public void fallZombie(){

        //ゾンビの配置
        float posX = ZOMBIE_X;
        // Recomputes the same resting positions as appZombie, so it must follow an appZombie call
        // that filled m_zombieObjects.
        for(int i=0 ; i<ZOMBIE_NUM ; i++){

            float scaleW = ZOMBIE_W - ZOMBIE_DIFF_W*i;
            float scaleH = (scaleW / ZOMBIE_W) * ZOMBIE_H;
            float posY = ZOMBIE_Y - (ZOMBIE_H-scaleH)/2 + ZOMBIE_DIFF_Y*i;
            // Each zombie starts 400 units above its resting spot and bounces down over 0.2
            // seconds, staggered 0.05 seconds per zombie.
            m_zombieObjects[i].transform.localPosition = new Vector3(posX,posY+400.0f,0.0f);
            TweenPosition tp = TweenPosition.Begin(m_zombieObjects[i],0.2f,new Vector3(posX,posY,0.0f));
            tp.method = UITweener.Method.BounceIn;
            tp.delay = 0.05f*i;
            tp.eventReceiver = this.gameObject;
            // Each of the five tweens calls playZombieSE when it finishes, so one landing sound
            // plays per zombie.
            tp.callWhenFinished = "playZombieSE";

            posX += scaleW*0.75f;
        }
    }

    //---------------------------------------------------------------
    //　サウンドの再生
    //---------------------------------------------------------------
    public void playZombieSE(){
        Singleton<SoundPlayer>.instance.playSE("Gatan");
    }

    //---------------------------------------------------------------
    //　ゾンビの切り取り
    //---------------------------------------------------------------
    public void cuttingZombie(int power){

        // The first power zombies are split and the rest are knocked over, so power 0 topples the
        // whole row and power 5 splits every one.
        for(int i=0 ; i<power ; i++){
            m_cutFlg[i] = 1;
        }
        for(int i=power ; i<ZOMBIE_NUM ; i++){
            m_cutFlg[i] = 2;
        }
    }

    //---------------------------------------------------------------
    //　ゾンビの消滅
    //---------------------------------------------------------------
    public void destroyZombie(){

        // Unity's Destroy takes effect at the end of the frame, so childCount stays the same while
        // this loop runs and every child is removed.
        for(int i=0 ; i<m_zombiesParent.transform.childCount ; i++){
            Destroy(m_zombiesParent.transform.GetChild(i).gameObject);
        }

    }
}
