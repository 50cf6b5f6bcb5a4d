/*
 * Moves a button between positions and plays its selection effect. Start prepares an eased
 * position tween toward m_vecTo, held disabled, that reports to movedButton when finished.
 * selectedButton either grows and fades the button, with the fade's finish calling
 * m_callWhenFinished on m_eventReceiver, or sends that message at once. It then locks the grouped
 * buttons and the common menu and plays the "Select" sound. movedButton clears the added tweens,
 * re-enables the UIButton if the button sits at the target, and unlocks the common menu.
 */
using UnityEngine;

public class ButtonEnable : MonoBehaviour {

    public ButtonUtility m_buttonUtil;          //ボタンをまとめて管理させるスクリプトを持ったオブジェクト
    public GameObject m_eventReceiver;          //コールするオブジェクト
    public string m_callWhenFinished;           //コールする関数
    public Vector3 m_vecTo;                     //移動先
    public bool m_animFlg;                      //移動するときのアニメーションのOn/Off制御

    private TweenPosition m_twPos;              //位置を変更するやつ
    private TweenAlpha m_twAlpha;               //透明度を変更するやつ
    private TweenScale m_twScale;               //スケールを変更するやつ

    private CommonMenu m_commonMenu;            //サウンドを再生する共通メニューオブジェクト

    private bool m_optionFlg;
    private bool m_helpFlg;
    private bool m_bonusFlg;

    void Start(){
        m_commonMenu = GameObject.FindGameObjectWithTag("Common_Panel").GetComponent<CommonMenu>();

        // Begin starts the tween at once, so its start point is fixed to the current position and
        // it is switched off, keeping the button in place.
        m_twPos = TweenPosition.Begin(this.gameObject,0.5f,m_vecTo);
        m_twPos.from = this.gameObject.transform.localPosition;     //元の座標に設定
        m_twPos.enabled = false;                                    //位置を変えるのは無効にしておく
        // A steep out-tangent at the start and a flat tangent at the end make the move start fast
        // and ease into m_vecTo.
        m_twPos.animationCurve.MoveKey(0,new Keyframe(0.0f,0.0f,2.0f,2.0f));
        m_twPos.animationCurve.MoveKey(1,new Keyframe(1.0f,1.0f,0.0f,0.0f));
        m_twPos.eventReceiver = this.gameObject;
        m_twPos.callWhenFinished = "movedButton";
    }

    //ボタンが選択されたとき
    private void selectedButton(){

        if(m_animFlg){
            //大きさ変更
            if(m_twScale == null){
                Vector3 fVec = this.gameObject.transform.localScale;
                // Triples x and y over 0.3 s, e.g. (1,1,1) becomes (3,3,0), since the two-argument
                // Vector3 sets z to 0.
                m_twScale = TweenScale.Begin(this.gameObject,0.3f,new Vector3(fVec.x*3,fVec.y*3));
            }else{
                // Later selections replay the existing tween forward rather than adding another.
                m_twScale.Play(true);
            }
            //透明度変更
            if(m_twAlpha == null){
                m_twAlpha = TweenAlpha.Begin(this.gameObject,0.3f,0.0f);
                m_twAlpha.eventReceiver = m_eventReceiver;
                m_twAlpha.callWhenFinished = m_callWhenFinished;
            }else{
                m_twAlpha.Play(true);
            }
        }else{
            // Without animation the callback fires immediately.
            m_eventReceiver.SendMessage(m_callWhenFinished);
        }

        //他のボタンの押下不可
        m_buttonUtil.disableButtons();
        //アンドゥボタンの押下不可
        m_commonMenu.disableButton();

        //SEの再生
        Singleton<SoundPlayer>.instance.playSE("Select");
    }

    //元の位置まで移動して、ボタンのタップを受け付ける設定にする
    private void movedButton(){

        // Both tweens are created together, so checking m_twAlpha covers m_twScale.
        if(m_twAlpha != null){
            //追加したTweenの終了
            m_twAlpha.Reset();
            m_twScale.Reset();
        }

        //移動したときとそうでないときの切り分け
        if(this.gameObject.transform.localPosition == m_twPos.to){      //移動完了
            UIButton uiB = this.gameObject.GetComponent<UIButton>();
            if(uiB != null){
                uiB.isEnabled = true;
            }else{              //アニメなどを追加したときはゲームオブジェクトにUIButtonのスクリプトを持っている
                this.gameObject.GetComponentInChildren<UIButton>().isEnabled = true;
            }
        }

        //共通メニューのボタンの押下可能
        m_commonMenu.enableButton();
    }
}
