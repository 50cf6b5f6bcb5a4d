/*
 * Animates a cat character. On start it hides the alternate eye and coin sprites, tweens the cat
 * to a fixed position, doubles the bow clip's speed and plays a greeting voice. catAnimation
 * replays the bow from its start and restarts two coroutines. One flips between the two eye
 * sprites. The other shows the alternate koban and ooban sprites for about 1.5 seconds and then
 * restores the first ones. Each sprite array uses index 0 as the normal frame and index 1 as the
 * alternate, so each needs at least two entries.
 */
using UnityEngine;
using System.Collections;

public class CatObject : MonoBehaviour {
    //定数
    private const int EYE_MAX = 4;

    //変数
    private int m_eyeAnim = 0;
    public GameObject[] m_eyeObjects;
    public GameObject[] m_kobanObjects;
    public GameObject[] m_oobanObjects;
    private Animation m_catAnimation;

    //--------------------------------
    //初期化
    //--------------------------------
    private void Start()
    {
        //小判、大判他表示設定
        m_eyeObjects[1].SetActive(false);
        m_kobanObjects[1].SetActive(false);
        m_oobanObjects[1].SetActive(false);

        //アニメーション
        TweenPosition tween = TweenPosition.Begin(gameObject, 0.5f, new Vector3(22.0f, 20.0f, 10.0f));
        tween.delay = 0.2f;
        tween.method = UITweener.Method.EaseOut;

        //猫アニメーション
        m_catAnimation = gameObject.GetComponent<Animation>();
        // The bow plays at double speed. catAnimation rewinds the clip to time 0 before each play,
        // so a repeated call restarts it rather than being ignored.
        m_catAnimation["ojigi"].speed = 2.0f;

        //猫芸
        playVoice();
    }

    //--------------------------------
    //猫アニメーション
    //--------------------------------
    public void catAnimation()
    {
        m_catAnimation["ojigi"].time = 0.0f;
        m_catAnimation.Play("ojigi");

        // Both coroutines were started by name, so they can be stopped by name. Stopping first
        // keeps a second call from running two copies of each at once.
        StopCoroutine("eyeAnimation");
        StopCoroutine("banAnimation");
        StartCoroutine("eyeAnimation");
        StartCoroutine("banAnimation");
        SoundPlayer.instance.playVoice("Cat02");
    }

    //--------------------------------
    //目のアニメーションコルーチン
    //--------------------------------
    private IEnumerator eyeAnimation()
    {
        float eyeCnt = 0.0f;
        int eyeNum = 0;
        // Eight swaps, one every 0.1 s, take about 0.8 s. Even counts show eye 1 and odd counts
        // show eye 0. The last swap (eyeNum 7) leaves eye 0 showing.
        while(eyeNum < EYE_MAX * 2)
        {
            eyeCnt += Time.deltaTime;
            if (eyeCnt >= 0.1f)
            {
                m_eyeObjects[(eyeNum % 2)].SetActive(false);
                m_eyeObjects[((eyeNum + 1) % 2)].SetActive(true);
                // The timer is reset to zero rather than reduced by 0.1, so leftover frame time is
                // dropped and each swap waits at least 0.1 s.
                eyeCnt = 0.0f;
                ++eyeNum;
            }
            yield return null;
        }
    }

    //--------------------------------
    //小判大判アニメーションコルーチン
    //--------------------------------
    private IEnumerator banAnimation()
    {
        float banCnt = 0.0f;
        int i = 0;
        // The loop runs one cycle. Every frame shows the alternate coins until 1.5 s have built
        // up, then restores index 0 and exits.
        while (i < 1)
        {
            banCnt += Time.deltaTime;
            if (banCnt >= 1.5f)
            {
                m_oobanObjects[0].SetActive(true);
                m_kobanObjects[0].SetActive(true);
                m_oobanObjects[1].SetActive(false);
                m_kobanObjects[1].SetActive(false);
                banCnt = 0.0f;
                ++i;
            }
            else
            {
                m_oobanObjects[0].SetActive(false);
                m_kobanObjects[0].SetActive(false);
                m_oobanObjects[1].SetActive(true);
                m_kobanObjects[1].SetActive(true);
            }
            yield return null;
        }
    }

	//--------------------------------
	//ボイス再生
	//--------------------------------
	private void playVoice()
	{
        SoundPlayer.instance.playVoice("Cat01");
	}
}
