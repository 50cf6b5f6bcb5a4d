/*
 * Lets the player slide the menu camera by dragging and pull it by pinching, with inertia and edge
 * limits, and hands the resulting target to GyroRotate every frame. Start restores the last saved
 * offset and pull distance, and OnDestroy writes them back. Offsets are kept in hundredths of a
 * world unit: m_floatPosition holds the smooth value and m_masterPosition its truncated copy,
 * which is clamped and applied. In GirlPat's pat mode, input is ignored and the camera follows
 * GirlPat's position instead.
 */
using UnityEngine;

public class MenuCamera : MonoBehaviour {
  // 引っ張る最大の長さ
  private const float PINCH_MAX = 20f;
  // 引っ張る最小の長さ
  private const float PINCH_MIN = 0f;

  public Camera m_nguiCamera;
  public BoxCollider m_cameraCollider;

  /// <summary>
  /// Base camera position, read from GyroRotate in Start; every offset is applied relative to it.
  /// </summary>
  Vector3 m_cameraPosition = Vector3.zero;

  // 補正値
  Vector3 m_masterPosition = Vector3.zero;

  bool m_moveFlg;

  Vector2 m_originalTouch = Vector2.zero;
  Vector2 m_originalPosition = Vector2.zero;
  Vector2 m_velocity = Vector2.zero;
  Vector2 m_floatPosition = Vector2.zero;
  Vector2 m_previousPosition = Vector2.zero;
  Vector2 m_scale = new Vector2(1f, 1f);

  GyroRotate m_gyroRotate = null;
  GirlPat m_girlPat;

  /// <summary>
  /// Pull distance added to the base z, kept between PINCH_MIN and PINCH_MAX.
  /// </summary>
  float m_pinchDist;

	void Start() {
    m_gyroRotate = gameObject.GetComponent<GyroRotate>();
    m_cameraPosition = m_gyroRotate.OriginalPos;
    Vector3 pos = m_cameraPosition;

    // 最後に保存したデータを読み出す
    m_pinchDist = SaveData.loadCameraDist();
    float cameraX = SaveData.loadCameraX();
    float cameraY = SaveData.loadCameraY();
    m_masterPosition.x = cameraX;
    m_masterPosition.y = cameraY;
    m_floatPosition.x = cameraX;
    m_floatPosition.y = cameraY;
    // Saved offsets are divided by 100, so a stored x of 250 moves the camera 2.5 units.
    pos.x = m_cameraPosition.x + cameraX / 100f;
    pos.y = m_cameraPosition.y + cameraY / 100f;
    pos.z = m_cameraPosition.z + m_pinchDist;
    m_gyroRotate.OriginalPos = pos;

    m_girlPat = gameObject.GetComponent<GirlPat>();
  }
  
  void Update() {
    OptionData option = Singleton<OptionData>.instance;

    {
      if(m_girlPat.IsPatMode == false) {
        // A double tap restores the base position with zero pull.
        if(TouchInput.checkDoubleTap() == true) {
          m_masterPosition = Vector3.zero;
          m_floatPosition = Vector3.zero;
          m_pinchDist = 0f;
          m_gyroRotate.OriginalPos = m_cameraPosition;
        }

        Vector3 touchPos = TouchInput.checkTouchPosition();

        int touchNum = TouchInput.checkTouchNum();
        Vector2 touchPosition = m_nguiCamera.ScreenToWorldPoint(touchPos);
        // A 2D collider under the touch point keeps a slide from starting.
        Collider2D touchCollider = Physics2D.OverlapPoint(touchPosition);

        // 二点タップしたらカメラスライドを停止
        if(touchNum < 2) {
          if(touchCollider == null) {
            Ray mouseRay = m_nguiCamera.ScreenPointToRay(touchPos);

            if(TouchInput.checkTouch()) {
              var hit = new RaycastHit();
              // Sliding begins only when a raycast within 50 units hits the camera's own collider.
              if(Physics.Raycast(mouseRay, out hit, 50f) &&
                 hit.collider == m_cameraCollider) {
                m_moveFlg = true;
              }
            }
          }
        } else {
          m_moveFlg = false;
        }

        if(m_moveFlg == true) {
          if(Input.GetMouseButtonDown(0)) {
            m_originalTouch = Input.mousePosition;
            m_originalPosition = m_masterPosition;
            m_floatPosition = m_masterPosition;
            m_previousPosition = m_masterPosition;
            m_velocity = Vector3.zero;
          } else if(Input.GetMouseButtonUp(0)) {
            m_moveFlg = false;
          } else if(Input.GetMouseButton(0)) {
            // The drag delta is negated so the view moves opposite to the finger, and it is
            // measured from where the drag began.
            Vector2 resultMove = -((Vector2)Input.mousePosition - m_originalTouch);
            resultMove = scalingPosition(resultMove);
            m_floatPosition = m_originalPosition + resultMove;
            m_masterPosition = allignPosition(m_floatPosition);

            Vector2 diff = m_floatPosition - m_previousPosition;

            // Velocity is the average of its last value and this frame's movement. inertia keeps
            // applying it after release.
            m_velocity = (m_velocity + diff) * 0.5f;
            m_previousPosition = m_floatPosition;

            m_velocity = scalingPosition(m_velocity);
          }
        }

        // 慣性スクロール
        inertia();

        // Clamping runs after inertia every frame, so a coasting camera is also stopped at the
        // edges.
        scrollStop();
      }
    }

    Vector3 goalPos = m_gyroRotate.OriginalPos;
    goalPos.x = m_cameraPosition.x + m_masterPosition.x / 100f;
    goalPos.y = m_cameraPosition.y + m_masterPosition.y / 100f;

    // 引っ張る機能
    {
      if((m_moveFlg == false) &&
         m_girlPat.IsPatMode == false) {
        // Pinching is ignored while a slide is in progress.
        float pinchInOutValue = TouchInput.checkPinchInOut();
        if(pinchInOutValue != 0f) {
          m_pinchDist += pinchInOutValue;
          if(m_pinchDist < PINCH_MIN) {
            m_pinchDist = PINCH_MIN;
          } else if(m_pinchDist > PINCH_MAX) {
            m_pinchDist = PINCH_MAX;
          }
        }
      }

      goalPos.z = m_cameraPosition.z + m_pinchDist;
    }

    if(m_girlPat.IsPatMode == false) {
      // The second argument is the pull as a 0 to 1 ratio, so a pull of 10 passes 0.5.
      m_gyroRotate.originalPosCharacter(goalPos, m_pinchDist / PINCH_MAX);
    } else {
      // 撫でるモード
      m_gyroRotate.originalPosCharacter(m_girlPat.OriginalPosition, 0f);
    }
  }

  private void inertia() {
    m_velocity = m_velocity * 0.9f;
    m_floatPosition = m_floatPosition + m_velocity;
    m_masterPosition = allignPosition(m_floatPosition);
  }

  private void scrollStop() {
    // The slide limit grows with pull. At pull 20, x is limited to ±1000 and y to ±562.5, which is
    // 9/16 of x. At pull 0 both limits are 0, so the camera cannot slide. Hitting a limit moves
    // the smooth value onto it and zeroes that axis's velocity.
    float maxX = m_pinchDist * 50f;
    float maxY = maxX * 0.5625f;
    if(m_masterPosition.x < -maxX) {
      m_masterPosition.x = -maxX;
      m_floatPosition.x = -maxX;
      m_velocity.x = 0f;
    } else if(m_masterPosition.x > maxX) {
      m_masterPosition.x = maxX;
      m_floatPosition.x = maxX;
      m_velocity.x = 0f;
    }

    if(m_masterPosition.y < -maxY) {
      m_masterPosition.y = -maxY;
      m_floatPosition.y = -maxY;
      m_velocity.y = 0f;
    } else if(m_masterPosition.y > maxY) {
      m_masterPosition.y = maxY;
      m_floatPosition.y = maxY;
      m_velocity.y = 0f;
    }
  }

  /// <summary>
  /// The int cast truncates toward zero, so 3.7 becomes 3 and -3.7 becomes -3.
  /// </summary>
  private Vector3 allignPosition(Vector2 position) {
    return new Vector3((int)position.x, (int)position.y, 0f);
  }

  private Vector2 scalingPosition(Vector2 position) {
    return new Vector2(position.x * m_scale.x, position.y * m_scale.y);
  }

  /// <summary>
  /// Nothing is saved if the scene ends in pat mode, so the previously saved values stay.
  /// </summary>
  void OnDestroy() {
    if(m_girlPat.IsPatMode == false) {
      SaveData.saveCameraPosition(m_masterPosition);
      SaveData.saveCameraDist(m_pinchDist);
    }
  }
}
