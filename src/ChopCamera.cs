/*
 * Plays a short two-shot camera cut with flashes while the GameMain component is switched off.
 * startCameraWork shows the camera object, disables GameMain, flashes and places the camera at
 * pose 1. Update then drifts the camera, and every 0.5 seconds it flashes and jumps to the next
 * stored pose. After two jumps it turns GameMain back on and hides the camera. The FlashObject
 * property has to be set before startCameraWork runs.
 */
using UnityEngine;

public class ChopCamera : MonoBehaviour {

	private const float CNT_MAX = 0.5f;

	public GameObject m_cameraObject;
	public GameMain m_chopMain;

	private FlashObject m_flashObject;

	private bool m_startFlg;
	private float m_cnt;

	private int m_cameraMode;

	private Vector3[] m_camPos = {
		new Vector3(12.0f, 11.0f, 5.0f),
		new Vector3(0.0f, 8.0f, 11.0f)
	};

	private Vector3[] m_camAngle = {
		new Vector3(0.0f, 250.0f, 0.0f),
		new Vector3(-10.0f, 180.0f, 0.0f)
	};

	// 高さの割合のセット
	public void setHeightPoint(float hPoint, float diff){
		// Adds (hPoint - 1) * diff to the height of both poses, so hPoint 1.5 with diff 2 raises
		// each by 1.0; calls add up, and hPoint 1 leaves them unchanged.
		for (int i = 0; i < 2; i++) {
			 m_camPos[i].y += (hPoint - 1) * diff;
		}
	}

	// カメラの座標設定
	public void setCameraPosition(int idx,Vector3 vecPos){
		m_camPos [idx] = vecPos;
	}

	// カメラの座標取得
	public Vector3 getCameraPosition(int idx){
		return m_camPos [idx];
	}

	// カメラの角度
	public void setCameraAngle(int idx,Vector3 vecAngle){
		m_camAngle [idx] = vecAngle;
	}	
	
	// カメラの角度
	public Vector3 getCaemraAngle(int idx){
		return m_camAngle [idx];
	}	

	// フラッシュオブジェクトの設定
	public FlashObject FlashObject{
		set{m_flashObject = value;}
	}

	// カメラ動作
	public void startCameraWork(){
		m_cameraObject.SetActive (true);
		m_startFlg = true;
		m_cnt = 0.0f;
		m_cameraMode = 0;

		// 諸々停止
		changeActive (false);
		m_flashObject.flashOn();

		// The cut opens on pose 1; pose 0 is shown only after the first 0.5 seconds.
		m_cameraObject.transform.localPosition = m_camPos [1];
		m_cameraObject.transform.localRotation = Quaternion.Euler (m_camAngle [1]);
		Singleton<SoundPlayer>.instance.playSE ("Flash");
	}

	void Update () {
		if (m_startFlg) {
				// Mode 0 drifts upward and mode 1 drifts left, each at 1.5 units per second in the
				// camera's own axes.
				switch (m_cameraMode) {
					case 0:
						m_cameraObject.transform.Translate (0.0f, Time.deltaTime * 1.5f, 0.0f);
						break;

					case 1:
						m_cameraObject.transform.Translate (-Time.deltaTime * 1.5f, 0.0f, 0.0f);
						break;
				}
	
				m_cnt += Time.deltaTime;
				if (m_cnt >= CNT_MAX) {
					if (m_cameraMode == 0) {
						// Only the first jump plays the sound; the final jump flashes silently.
						Singleton<SoundPlayer>.instance.playSE ("Flash");
					}
					m_cnt = 0.0f;
					m_flashObject.flashOn();
						
					m_cameraObject.transform.localPosition = m_camPos [m_cameraMode];
					m_cameraObject.transform.localRotation = Quaternion.Euler (m_camAngle [m_cameraMode]);
		
					// Pose 0 is shown during mode 1, then pose 1 again just before the camera is
					// hidden.
					m_cameraMode++;
					if (m_cameraMode >= 2) {
						
						changeActive(true);
			
						m_cameraObject.SetActive (false);
						m_startFlg = false;
					}
				}
		}
	}

	// モック停止
	private  void changeActive(bool activeFlg){
		m_chopMain.enabled = activeFlg;
	}
}
