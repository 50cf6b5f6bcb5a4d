/*
 * Plays a scale-in with a sound when the saved level has risen since the last check, holds it two
 * seconds, then scales it out and hides the object. RankStatus tells others whether it is showing
 * (1), closing (2) or finished (0).
 */
using UnityEngine;

public class RankUpDirection : MonoBehaviour {
  // 表示しておく時間
  private const float DIRECTION_TIME = 2.0f;
  // 拡大・縮小の時間
  private const float SCALE_TIME = 0.3f;
  // 最後に演出したレベルの保存キー
  private const string LEVEL_KEY = "RankUpLevel";

  // 0:演出なし(終了) 1:表示中 2:消えている途中
  int m_rankStatus = 0;
  float m_directionCnt = 0f;
  Vector3 m_scale;

  public int RankStatus {
    get { return m_rankStatus; }
  }

  void Start() {
    // 前回からレベルが上がっていたら演出する
    int nowLevel = SaveData.NowLevel;
    // With no saved key the default is the current level, so the first run shows nothing.
    int oldLevel = PlayerPrefs.GetInt(LEVEL_KEY, nowLevel);
    // Saving before comparing means each rise is shown only once.
    PlayerPrefs.SetInt(LEVEL_KEY, nowLevel);
    PlayerPrefs.Save();

    if(nowLevel > oldLevel) {
      m_rankStatus = 1;
      m_scale = transform.localScale;
      transform.localScale = Vector3.zero;
      TweenScale.Begin(gameObject, SCALE_TIME, m_scale);
      Singleton<SoundPlayer>.instance.playSE("LvUp");
    } else {
      gameObject.SetActive(false);
    }
  }

  void Update() {
    if(m_rankStatus == 1) {
      m_directionCnt += Time.deltaTime;
      if(m_directionCnt >= DIRECTION_TIME) {
        m_rankStatus = 2;
        TweenScale tween = TweenScale.Begin(gameObject, SCALE_TIME, Vector3.zero);
        // endDirection is called by name when the shrink finishes.
        tween.eventReceiver = gameObject;
        tween.callWhenFinished = "endDirection";
      }
    }
  }

  // 演出終了
  void endDirection() {
    m_rankStatus = 0;
    gameObject.SetActive(false);
  }
}
