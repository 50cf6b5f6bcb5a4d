/*
 * Animates one ninja or cat panel at a spawn slot. The panel flips up into view around its bottom
 * edge and counts down its lifetime. It then either flips back down and reports a miss, or, once
 * startDestroy is called, splits into top and bottom halves that drift apart and fade. The owner
 * is a NinjaMain or a NinjaDemo, set by whichever appNinjaQuad overload was used. The owner
 * receives removeNo when the slot frees up and addBanishCnt when a non-cat times out, and StopFlg
 * freezes all of this motion.
 */
using UnityEngine;

/// <summary>
/// 忍者ゲームで生成されるオブジェクトのクラス
/// </summary>
public class NinjaObject : MonoBehaviour
{
	private const int NINJA_TYPE_MAX = 6;
	private const int POS_TYPE_MAX = 5;
	private const float ALPHA_DELAY = 0.1f;
	private const float ALPHA_TIME = 0.1f;
	private const float MOVE_DELAY = 0.2f;
	private const float MOVE_TIME = 0.1f;
	private const float DEAD_DELAY = 0.2f;
	/// <summary>
	/// The death timeline counts m_deadCnt down from 0.7. The halves move apart while m_deadCnt is
	/// between 0.3 and 0.2, then fade from 0.1 down to 0 with alpha = m_deadCnt / 0.1.
	/// </summary>
	private const float DEAD_TIME = 0.7f;
	private const float MOVE_SPEED = 0.8f;
	private const float ROT_SPEED = 200.0f;

	private GameObject m_ninjaPanel;
	private GameObject m_topPanel;
	private GameObject m_bottomPanel;
	private Vector3 m_rotPosition;
	private int m_posType;
	private int m_ninjaType;
	private NinjaMain m_ninjaMain;
	private NinjaDemo m_ninjaDemo;
	private bool m_appFlg = true;
	private bool m_deadFlg;
	private float m_lifeTime;
	private bool m_banishFlg;
	private bool m_stopFlg;
	private float m_deadCnt = DEAD_TIME;

	/// <summary>
	/// The current tilt in degrees about the pivot: 90 is lying flat and out of sight, and 0 is
	/// upright.
	/// </summary>
	private float m_appRot = 90.0f;
	private Vector3[] NINJA_POSITION = new Vector3[]
	{
		new Vector3(-1.75f, -1.3f, -21.0f),
		new Vector3(2.4f, -1.3f, -21.0f),
		new Vector3(-4.0f, 2.4f, -21.0f),
		new Vector3(-2.4f, 2.2f, -21.0f),
		new Vector3(1.8f, 1.7f, -21.0f),
	};

	/// <summary>
	/// An extra offset applied only at side slots 0 and 1, and non-zero only for the cat (type 5).
	/// </summary>
	private Vector3[] TYPE_POSITION = new Vector3[]
	{
		new Vector3(0.0f, 0.0f, 0.0f),
		new Vector3(0.0f, 0.0f, 0.0f),
		new Vector3(0.0f, 0.0f, 0.0f),
		new Vector3(0.0f, 0.0f, 0.0f),
		new Vector3(0.0f, 0.0f, 0.0f),
		new Vector3(0.05f, -0.6f, 0.0f),
	};

	private Vector3 NINJA_SCALE = new Vector3(3.5f, 3.5f, 1.0f);

	/// <summary>
	/// Per-slot effect offsets, read by others through EffPos.
	/// </summary>
	private Vector3[] EFF_POSITION = new Vector3[]
	{
		new Vector3(0.4f, -0.35f, 0.0f),
		new Vector3(-0.6f, -0.3f, 0.0f),
		new Vector3(0.95f, 0.55f, 0.0f),
		new Vector3(0.56f, 0.5f, 0.0f),
		new Vector3(-0.45f, 0.4f, 0.0f),
	};

	/// <summary>
	/// 忍アニメーションを起動する
	/// </summary>
	/// <param name="ninjaMaterials"></param>
	/// <param name="posType"></param>
	/// <param name="ninjaType"></param>
	public void appNinjaQuad(Material[] ninjaMaterials, NinjaMain nMain, int posType, int ninjaType, float lifeTime)
	{
		// 親クラスを保存
		m_ninjaMain = nMain;

		// 忍アニメーションを起動する
		appNinjaQuadSub(ninjaMaterials, posType, ninjaType, lifeTime);
	}
	public void appNinjaQuad(Material[] ninjaMaterials, NinjaDemo nDemo, int posType, int ninjaType, float lifeTime)
	{
		// 親クラスを保存
		m_ninjaDemo = nDemo;

		// 忍アニメーションを起動する
		appNinjaQuadSub(ninjaMaterials, posType, ninjaType, lifeTime);
	}
	public void appNinjaQuadSub(Material[] ninjaMaterials, int posType, int ninjaType, float lifeTime)
	{
		m_posType = posType;
		m_ninjaType = ninjaType;
		gameObject.transform.localPosition = NINJA_POSITION[m_posType];
		if (posType == 0 || posType == 1)
		{
			gameObject.transform.localPosition += TYPE_POSITION[ninjaType];
		}
		gameObject.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
		gameObject.transform.localScale = NINJA_SCALE;

		// The pivot is the panel's bottom edge. The unit quad is scaled to 3.5 high, so the pivot
		// lies 1.75 below the slot centre.
		m_rotPosition = new Vector3(NINJA_POSITION[m_posType].x,
									NINJA_POSITION[m_posType].y - NINJA_SCALE.y / 2,
									NINJA_POSITION[m_posType].z);
		if (posType == 0 || posType == 1)
		{
			m_rotPosition += TYPE_POSITION[ninjaType];
		}

		// 忍者全体のプレートを作る
		m_ninjaPanel = GameObject.CreatePrimitive(PrimitiveType.Quad);
		m_ninjaPanel.name = "Ninja_M";
		// Materials come in threes per type: whole, top half, bottom half. Type 5 therefore needs
		// at least 18 entries.
		m_ninjaPanel.GetComponent<MeshRenderer>().material = ninjaMaterials[m_ninjaType * 3];
		m_ninjaPanel.transform.parent = gameObject.transform;
		m_ninjaPanel.transform.localPosition = Vector3.zero;
		m_ninjaPanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_ninjaPanel.transform.localScale = Vector3.one;

		// 忍者クリックプレートにはコライダーをつける
		Destroy(m_ninjaPanel.GetComponent<MeshCollider>());
		BoxCollider boxCollider = m_ninjaPanel.AddComponent<BoxCollider>();
		boxCollider.size = new Vector3(0.5f, 1.0f, 0.1f);
		boxCollider.isTrigger = true;
		m_ninjaPanel.SetActive(true);

		// 忍者の上のプレートを作る
		m_topPanel = GameObject.CreatePrimitive(PrimitiveType.Quad);
		m_topPanel.name = "Ninja_T";
		m_topPanel.GetComponent<MeshRenderer>().material = ninjaMaterials[m_ninjaType * 3 + 1];
		m_topPanel.transform.parent = gameObject.transform;
		m_topPanel.transform.localPosition = Vector3.zero;
		m_topPanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_topPanel.transform.localScale = Vector3.one;

		// コライダーを消す
		Destroy(m_topPanel.GetComponent<MeshCollider>());
		// The halves stay hidden until startDestroy swaps them in for the whole panel.
		m_topPanel.SetActive(false);

		// 忍者の下のプレートを作る
		m_bottomPanel = GameObject.CreatePrimitive(PrimitiveType.Quad);
		m_bottomPanel.name = "Ninja_B";
		m_bottomPanel.GetComponent<MeshRenderer>().material = ninjaMaterials[m_ninjaType * 3 + 2];
		m_bottomPanel.transform.parent = gameObject.transform;
		m_bottomPanel.transform.localPosition = Vector3.zero;
		m_bottomPanel.transform.localRotation = Quaternion.Euler(Vector3.zero);
		m_bottomPanel.transform.localScale = Vector3.one;

		// コライダーを消す
		Destroy(m_bottomPanel.GetComponent<MeshCollider>());
		m_bottomPanel.SetActive(false);

		// パラメータを保存
		m_lifeTime = lifeTime;

		// 起動タイプがtrueならば
		if (m_appFlg)
		{
			// ゲームオブジェクトを回転させる
			gameObject.transform.RotateAround(m_rotPosition, Vector3.left, m_appRot);
		}
	}

	/// <summary>
	/// 更新処理です
	/// </summary>
	void Update()
	{
		// 強制停止していなかったら処理する
		if (!m_stopFlg)
		{
			// 起動中なら
			if (m_appFlg)
			{
				// 一定時間
				float rot = Time.deltaTime * ROT_SPEED;
				m_appRot -= rot;
				if (m_appRot <= 0.0f)
				{
					m_appRot = 0.0f;
					m_appFlg = false;
					// Snaps to the exact rest pose once the tilt reaches zero, so any rotation
					// overshoot is discarded.
					gameObject.transform.localPosition = NINJA_POSITION[m_posType];
					if (m_posType == 0 || m_posType == 1)
					{
						gameObject.transform.localPosition += TYPE_POSITION[m_ninjaType];
					}
					gameObject.transform.localRotation = Quaternion.Euler(0.0f, 180.0f, 0.0f);
					gameObject.transform.localScale = NINJA_SCALE;
					Singleton<SoundPlayer>.instance.playSE("Gatan");
				}
				else
				{
					// ゲームオブジェクトを回転させる
					gameObject.transform.RotateAround(m_rotPosition, Vector3.left, -rot);
				}
			}

			// 死亡中で無い、タイム終了中でないならば
			else
			{
				// The lifetime counts down only after the flip-up has finished, and stops once the
				// ninja is hit or has already timed out.
				if (!m_deadFlg && !m_banishFlg)
				{
					m_lifeTime -= Time.deltaTime;
					if (m_lifeTime <= 0.0f)
					{
						// 判定を無くす
						Destroy(m_ninjaPanel.GetComponent<BoxCollider>());

						// 忍破棄済みにする
						m_banishFlg = true;

						// 場所の情報を削除する
						if (m_ninjaMain != null)
						{
							m_ninjaMain.removeNo(m_posType);

							// 猫以外脱落をカウントする
							if (m_ninjaType != 5)
							{
								m_ninjaMain.addBanishCnt();
							}
						}
						else
						{
							m_ninjaDemo.removeNo(m_posType);

							// 猫以外脱落をカウントする
							if (m_ninjaType != 5)
							{
								m_ninjaDemo.addBanishCnt();
							}

						}
					}
				}
			}

			// 消されていたら
			if (m_banishFlg)
			{
				// 一定時間
				float rot = Time.deltaTime * ROT_SPEED;
				// Flips back down through the same 90 degrees, then destroys itself.
				m_appRot += rot;
				if (m_appRot >= 90.0f)
				{
					// 消去
					m_banishFlg = false;
					Destroy(gameObject);
				}
				else
				{
					// ゲームオブジェクトを回転させる
					gameObject.transform.RotateAround(m_rotPosition, Vector3.left, rot);
				}
			}

			// 死んだら
			if (m_deadFlg)
			{
				m_deadCnt -= Time.deltaTime;

				// 一定時間で分かれてフェードアウト
				float moveTime = DEAD_TIME - (DEAD_DELAY + MOVE_DELAY);
				if (m_deadCnt <= moveTime && m_deadCnt >= moveTime - MOVE_TIME)
				{
					float move = Time.deltaTime * MOVE_SPEED;
					m_topPanel.transform.localPosition += new Vector3(-move, move, 0.0f);
					m_bottomPanel.transform.localPosition += new Vector3(move, -move, 0.0f);
				}

				float fadeTime = DEAD_TIME - (DEAD_DELAY + MOVE_DELAY + ALPHA_DELAY + ALPHA_TIME);
				if (m_deadCnt <= fadeTime)
				{
					// 一定時間でフェードアウトしていく
					float alpha = m_deadCnt / ALPHA_TIME;
					m_topPanel.renderer.material.color = new Color(1, 1, 1, alpha);
					m_bottomPanel.renderer.material.color = new Color(1, 1, 1, alpha);
				}

				if (m_deadCnt <= 0.0f)
				{
					// 終了・破棄
					Destroy(gameObject);
					// Destroy takes effect after this frame, so the owner is still told to free
					// the slot.
					if (m_ninjaMain != null)
					{
						m_ninjaMain.removeNo(m_posType);
					}
					else
					{
						m_ninjaDemo.removeNo(m_posType);
					}
				}
			}
		}
	}

	/// <summary>
	/// 破棄処理が始まりました
	/// </summary>
	public void startDestroy()
	{
		// 死亡
		m_deadFlg = true;

		// プレートをなくす
		Object.Destroy(m_ninjaPanel);
		m_topPanel.SetActive(true);
		m_bottomPanel.SetActive(true);
	}

	/// <summary>
	/// プロパティです
	/// </summary>
	public bool AppFlg { set { m_appFlg = value; } }
	public bool StopFlg { get { return m_stopFlg; } set { m_stopFlg = value; } }
	public bool DeadFlg { get { return m_deadFlg; } }
	public int PosType { get { return m_posType; } }
	public int NinjaType { get { return m_ninjaType; } }
	public Vector3 EffPos { get { return EFF_POSITION[m_posType]; } }
}
