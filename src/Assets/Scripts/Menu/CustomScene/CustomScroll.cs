/*
 * Turns drags on its collider into the scroll position that CustomIcon reads every frame. Vertical
 * drags choose a row, and horizontal drags move through the chosen row's icons. Update records the
 * drag and locks it to one axis based on its first direction. It then wraps y, applies inertia and
 * snaps y to 136-unit slots. Once a row is settled, it clamps and snaps x, and calls setClothType
 * when x comes to rest. m_partsType and m_clothType are -1 while the row or column is unsettled,
 * and m_masterPosition is the integer-truncated copy of m_floatPosition.
 */
using UnityEngine;

public class CustomScroll : MonoBehaviour {

    // 定数
    private const float ICON_SPACE = 136.0f;
    
    // Camera
    public Camera m_nguiCamera;

    // フラグ
    private bool m_moveFlg;             // アイコン移動フラグ

    // ベクトル
    private Vector3 m_masterPosition = Vector3.zero;    // 移動量
    private Vector2 m_originalTouch = Vector2.zero;     // 移動開始座標
    private Vector2 m_originalPosition = Vector2.zero;  // 移動開始位置
    private Vector2 m_velocity = Vector2.zero;          // 移動速度
    private Vector2 m_floatPosition = Vector2.zero;     // 実数位置
    private Vector2 m_previousPosition = Vector2.zero;  // 前フレームの実数位置

    // スケール
    private Vector2 m_scale = new Vector2(0.0f, 0.0f);  // 座標

    // 操作方向
    private int m_swipeType;    // 種類
    private int m_partsType;    // 服の種類
    private int m_clothType;    // 服の番号

	// アイコンの数
	private int m_iconMax = ClothManager.PartsMax+BodyManager.ColorPartsMax+BodyManager.HairPartsMax;

    // アイコン制御
    private CustomIcon m_customIcon;

    // Use this for initialization
    void Start () {
        // タッチ判定付与
        BoxCollider2D touchCollider = gameObject.AddComponent<BoxCollider2D>();
        touchCollider.isTrigger = true;
        // The trigger covers 816 × 640 (six slots wide), shifted 272 to the right of the object.
        touchCollider.center = new Vector2(272.0f, 0.0f);
		touchCollider.size = new Vector2(ICON_SPACE*6.0f, 640.0f);  // 適当に

		m_customIcon = gameObject.GetComponent<CustomIcon>();
	}
	
	// Update is called once per frame
	void Update () {
        // 自分のオブジェクトがタッチ内ならフラグ貰う
        Vector2 mousePosition = m_nguiCamera.ScreenToWorldPoint(TouchInput.checkTouchPosition());
        Collider2D hit = Physics2D.OverlapPoint(mousePosition);
        if (hit && hit == gameObject.GetComponent<Collider2D>()) {
			m_moveFlg = true;
            m_swipeType = 0;
        }

        // アイコン移動
        if (m_moveFlg) {
            // タッチ開始座標の取得
            if (Input.GetMouseButtonDown(0)) {
				// 座標保存
				m_originalTouch = Input.mousePosition;
				// At press, the drag baseline, positions and velocity are reset so movement is
				// measured from this touch.
				m_originalPosition = m_masterPosition;
				m_floatPosition = m_masterPosition;
				m_previousPosition = m_masterPosition;
				m_velocity = Vector3.zero;
			}
            // タッチ終了
            else if (Input.GetMouseButtonUp(0)) {
				// 移動フラグを消して操作中止
				m_moveFlg = false;
                // Releasing clears both selections; snapY and snapX set them again once the
                // position settles.
                m_partsType = -1;
                m_clothType = -1;
			}
            // Swipe中
            else if (Input.GetMouseButton(0)) {
                // 中心座標と現在座標の距離を求める
                Vector2 moveAmount = (Vector2)Input.mousePosition-m_originalTouch;

                // 指定する回転方向を求める
                // 移動量が0以外かつ、フリック中は固定なし
                if (moveAmount != Vector2.zero && m_swipeType == 0) {
                    // 中心点と結ぶ直線の角度を算出
                    float angle = 180.0f/Mathf.PI*Mathf.Atan2(moveAmount.y, moveAmount.x)+180.0f;
                    int type = getDirection(angle);
                    // 指定した方向へ回転
                    switch (type) {
                    // 横移動
                    case 0:
                    // Sectors 0, 1, 7, 8, 9 and 15 lie within 33.75° of horizontal. Such a drag
                    // locks to x only if a row is settled. Any other drag locks to y only if a
                    // column is settled. If neither holds, m_swipeType stays 0 and the check
                    // repeats next frame.
                    case 1:
                    case 7:
                    case 8:
                    case 9:
                    case 15:
                        // アイコンを選んでいれば
                        if (m_partsType != -1) {
                            // m_scale masks the drag so that only the locked axis moves.
                            m_scale = new Vector2(1.0f, 0.0f);
                            m_swipeType = 2;
                            m_clothType = -1;
                        }
                        break;

                    // 縦移動
                    default:
                        // 服を選んでいれば
                        if (m_clothType != -1) {
                            m_scale = new Vector2(0.0f, 1.0f);
                            m_swipeType = 1;
                            // Before leaving the row, the current x drag is stored in that row's
                            // offset. x is then zeroed so the next row starts from its own saved
                            // offset.
                            m_customIcon.setScrollX(m_masterPosition.x, m_partsType); // 位置保存
                            initXFacter();  // X成分初期化
							m_partsType = -1;
                        }
                        break;
                    }
                }

                // スケール
                moveAmount = scalingPosition(moveAmount);

                // 座標更新
                m_floatPosition = m_originalPosition + moveAmount;
                m_masterPosition = allignPosition(m_floatPosition);

                // 速度保存
                Vector2 tmpVelocity = m_floatPosition - m_previousPosition;
                // Velocity is the average of this frame's movement and the previous velocity,
                // masked to the locked axis.
                m_velocity = (m_velocity+tmpVelocity)*0.5f;
                m_previousPosition = m_floatPosition;

                // スケール
                m_velocity = scalingPosition(m_velocity);
            }
        }

        // 操作リセット
        scrollReset();

        // 慣性
        inertia();

        // 座標補正
		snapY();
        if (m_partsType != -1) {
            scrollStop();
            snapX();
        }
	}

    // 慣性
    private void inertia() {
        // 速度減衰
        m_velocity *= 0.9f;
        // 座標更新
        m_floatPosition += m_velocity;
        m_masterPosition = allignPosition(m_floatPosition);
    }

    // Y座標吸着
    private void snapY() {
        // C# % keeps the sign of y, so y = -30 gives -30. Each frame y moves toward the nearest
        // multiple of 136, by 1 when it is one unit away and by 2 otherwise. For example, y = 200
        // leaves 64 and moves down toward 136, while y = -30 moves up toward 0.
        int tmpMasterPosY = (int)m_masterPosition.y%(int)ICON_SPACE;
		int tmpAbsMasterPosY = Mathf.Abs(tmpMasterPosY);
        int tmpDpSpace = (tmpAbsMasterPosY == 1 || tmpAbsMasterPosY == (int)ICON_SPACE-1) ? 1 : 2;
		if (tmpMasterPosY != 0) {
			bool isPlus = false;
			if (tmpMasterPosY > 0) {
				isPlus = (tmpMasterPosY >= ICON_SPACE/2);
			} else {
				isPlus = (tmpMasterPosY >= -ICON_SPACE/2);
			}
			if (isPlus) {
				m_masterPosition.y += tmpDpSpace;
				m_floatPosition.y += tmpDpSpace;
			} else {
				m_masterPosition.y -= tmpDpSpace;
				m_floatPosition.y -= tmpDpSpace;
			}
			// パーツリセット
            m_partsType = -1;
		}
		// 縦移動かつ止まったら
		else if (m_partsType == -1) {
			// パーツを指定
			m_partsType = (int)m_masterPosition.y/(int)ICON_SPACE;
			if (m_partsType < 0) {
                m_partsType += m_iconMax;
            }
		}
    }

    // X座標吸着
    private void snapX() {
		// The row's saved offset is added so that snapping aligns the icons' actual positions. The
		// step is normally 4, 2 within four units of a slot and 1 at one unit, and velocity is
		// cleared near a slot so inertia stops pulling.
		int tmpMasterPosX = ((int)m_masterPosition.x+(int)m_customIcon.getScrollX(PartsType))%
			(int)ICON_SPACE;
		int tmpAbsMasterPosX = Mathf.Abs(tmpMasterPosX);
		int tmpDpSpace = 4;
		if (tmpAbsMasterPosX == 1 || tmpAbsMasterPosX == (int)ICON_SPACE-1) {
			tmpDpSpace = 1;
            m_velocity = Vector2.zero;
        } else if (tmpAbsMasterPosX < 4) {
			tmpDpSpace = 2;
			m_velocity = Vector2.zero;
		}
		if (tmpMasterPosX != 0) {
			bool isPlus = false;
			if (tmpMasterPosX > 0) {
				isPlus = (tmpMasterPosX >= ICON_SPACE/2);
			} else {
				isPlus = (tmpMasterPosX >= -ICON_SPACE/2);
			}
			if (isPlus) {
				m_masterPosition.x += tmpDpSpace;
				m_floatPosition.x += tmpDpSpace;
			} else {
				m_masterPosition.x -= tmpDpSpace;
				m_floatPosition.x -= tmpDpSpace;
			}
			// 番号リセット
            m_clothType = -1;
		}
		// 横移動かつ止まったら
		else if (m_clothType == -1) {
			// The settled total divided by 136 and negated gives the column; a total of -272 gives
			// column 2.
			m_clothType = ((int)m_masterPosition.x+(int)m_customIcon.getScrollX(m_partsType))/(int)ICON_SPACE;
			m_clothType = -m_clothType;
			// 着せ替え
			m_customIcon.setClothType(m_partsType, m_clothType);
		}
    }

    // スクロール位置を戻す
    private void scrollReset() {
		// スクロールリセット
		if (m_masterPosition.y >= ICON_SPACE*(m_iconMax/2)) {
            m_masterPosition.y -= ICON_SPACE*m_iconMax;
            m_floatPosition.y -= ICON_SPACE*m_iconMax;
		} else if (m_masterPosition.y < -ICON_SPACE*(m_iconMax/2)) {
            m_masterPosition.y += ICON_SPACE*m_iconMax;
            m_floatPosition.y += ICON_SPACE*m_iconMax;
		}
    }

    // 移動制御
    private void scrollStop() {
        float tmpIconPosX = m_customIcon.getScrollX(m_partsType);
        float tmpIconMaxX = m_customIcon.getScrollMax(m_partsType);

		// スクロール限界処理
		if (m_masterPosition.x+tmpIconPosX < -tmpIconMaxX) {
            m_masterPosition.x -= tmpIconMaxX+(m_masterPosition.x+tmpIconPosX);
            m_floatPosition.x -= tmpIconMaxX+(m_floatPosition.x+tmpIconPosX);
			m_velocity = Vector2.zero;
		} else if (m_masterPosition.x+tmpIconPosX > 0) {
			m_masterPosition.x -= m_masterPosition.x+tmpIconPosX;
			m_floatPosition.x -= m_floatPosition.x+tmpIconPosX;
			m_velocity = Vector2.zero;
		}
    }
    

    // 座標変換
    private Vector3 allignPosition(Vector2 position) {
        // Casting to int truncates toward zero, so 2.7 becomes 2 and -2.7 becomes -2.
        return new Vector3((int)position.x, (int)position.y, 0.0f);
    }

    // 拡大変換
    private Vector2 scalingPosition(Vector2 position) {
        return new Vector2(position.x*m_scale.x, position.y*m_scale.y);
    }

    // 方向の算出
    private int getDirection(float angle) {
        float onePi = 360.0f/32;
        for (int i = 0; i < 32; ++i) {
            if (onePi*i <= angle && onePi*(i+1) > angle) {
                return ((i == 31) ? 0 : (i+1)/2);
            }
        }
        return 0;
    }

    // X方向の初期化
    public void initXFacter() {
        // Every stored x is zeroed so that the next drag measures from the new row's saved offset
        // alone.
        m_masterPosition.x = 0.0f;
        m_floatPosition.x = 0.0f;
        m_originalTouch.x = 0.0f;
        m_originalPosition.x = 0.0f;
        m_previousPosition.x = 0.0f;
    }

    // 移動量
    public Vector3 MasterPosition{
        get { return m_masterPosition; }
        set { m_masterPosition = value; }
    }
    public Vector3 FloatPosition {
        set { m_floatPosition = value; }
    }

    // 服の種類
    public int PartsType {
        get { return m_partsType; }
    }

    // 操作方向
    public int SwipeType {
        get { return m_swipeType; }
    }
}
