/*
 * Shows one of seven emotion particle effects over the girl's head for a given time. Only one
 * emotion runs at a time: a new call stops the running coroutine and hides the previous effect
 * first. m_emotionNo is shared by the coroutine and endEmotion, which picks the object to hide by
 * that number.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 女の子のエモーション（頭の上に出る感情エフェクト）
/// 子に種類ごとのエフェクト（Emotion_00～）を持つ
/// </summary>
public class GirlEmotion : MonoBehaviour {
	// エモーションの種類数
	private const int EMOTION_MAX = 7;
	// エモーションのオブジェクト名
	private const string EMOTION_NAME = "Emotion_";

	private GameObject[] m_emotionObject;
	private IEnumerator m_emotionWork;
	private int m_emotionNo;

	private void Awake() {
		m_emotionObject = new GameObject[EMOTION_MAX];
		for (int i = 0; i < EMOTION_MAX; i++) {
			// Expects children named Emotion_00 through Emotion_06, and all of them start hidden.
			m_emotionObject[i] = transform.FindChild(EMOTION_NAME + i.ToString("00")).gameObject;
			m_emotionObject[i].SetActive(false);
		}
	}

	/// <summary>
	/// エモーション再生
	/// </summary>
	/// <param name="no">種類</param>
	/// <param name="second">表示時間</param>
	/// <param name="loop">表示時間の間エフェクトを繰り返すか（falseなら一回だけ）</param>
	public void playEmotion(int no, float second, bool loop) {
		// 前のエモーションは消す
		if (m_emotionWork != null) {
			StopCoroutine(m_emotionWork);
			// This must come before m_emotionNo is replaced, or the wrong effect would be hidden.
			endEmotion();
		}

		m_emotionNo = no;
		m_emotionWork = emotionWork(second, loop);
		StartCoroutine(m_emotionWork);
	}

	private IEnumerator emotionWork(float second, bool loop) {
		GameObject obj = m_emotionObject[m_emotionNo];
		obj.SetActive(true);
		ParticleSystem pSys = obj.particleSystem;
		pSys.Play();

		float tNow = Time.time;
		// The duration uses scaled Time.time. A second of zero or less ends the emotion in the
		// same call, before the first yield.
		while (Time.time - tNow < second) {
			// ループなら終わり次第もう一度
			if (loop && !pSys.isPlaying) {
				pSys.Play();
			}
			yield return null;
		}

		endEmotion();
	}

	// エモーション消去
	private void endEmotion() {
		GameObject obj = m_emotionObject[m_emotionNo];
		obj.particleSystem.Stop();
		obj.SetActive(false);
		m_emotionWork = null;
	}
}
