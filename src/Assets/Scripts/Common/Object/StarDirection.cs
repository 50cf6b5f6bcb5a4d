/*
 * Plays a star reveal for up to m_starCount stars; the arrays hold three. Update accumulates time
 * and, at 0.5 s plus m_diffCount times (index+1), shows that star's quad and particle, spawns a
 * burst effect and plays a sound. Each visible quad then spins about Y from 720 degrees down to
 * zero, speeding up as it goes. When the last star stops, EndFlg becomes true and Update stops
 * doing anything. skipDirection jumps straight to that finished state.
 */
using UnityEngine;

//-----------------------------------------------------
// 星を出す演出
//-----------------------------------------------------
public class StarDirection : MonoBehaviour
{
	//--- private ------------------------------

	/// <summary>
	/// 星の時間間隔
	/// </summary>
	public float m_diffCount = 2f;
	
	/// <summary>
	/// 星の数
	/// </summary>
	public int m_starCount = 3;

	/// <summary>
	/// 星の最大値
	/// </summary>
	private const int STAR_MAX = 3;

	/// <summary>
	/// アニメーションが終わったか
	/// </summary>
	private bool[] m_appFlg = new bool[STAR_MAX];

	/// <summary>
	/// アニメーションが終わったか
	/// </summary>
	private bool[] m_rotFlg = new bool[STAR_MAX];

	/// <summary>
	/// 回転させる量
	/// </summary>
	private float[] m_rot = new float[]{720f,720f,720f};

	/// <summary>
	/// Y軸への角度変化量
	/// </summary>
	private float[] m_accel = new float[]{640f,640f,640f};

	/// <summary>
	/// クォード
	/// </summary>
	public GameObject[] m_quad;
	
	/// <summary>
	/// 星が出たときのパーティクル
	/// </summary>
	public GameObject[] m_particle;
	
	/// <summary>
	/// ゲーム時間のカウント
	/// </summary>
	private float m_gameCnt;
	
	/// <summary>
	/// 星が全部出たかのフラグ
	/// </summary>
	private bool m_endFlg;
		
	
	//--- method -------------------------------
	
	/// <summary>
	/// 形を作る
	/// </summary>
	void Update ()
	{
		if( !m_endFlg ){
			m_gameCnt += Time.deltaTime;

			for( int i = 0; i < m_starCount; i++ ){
				// 指定した時間になったら星を出現
				if( m_gameCnt >= 0.5f + m_diffCount * (i+1) && !m_appFlg[i] ){
					// The burst position moves 4 units to the right for each star index.
					appStarEffect( new Vector3( 1796+i*4, -1803f, 7f ) );
					m_appFlg[i] = true;
					m_quad[i].SetActive( true );
					m_particle[i].SetActive( true );
					Singleton<SoundPlayer>.instance.playSE( "Flash" );
				}
			}
			
			// 最初に星だけ出す
			for( int i = 0; i < m_starCount; i++ ){
				if( m_quad[i].activeSelf && !m_rotFlg[i] ){
					m_rot[i] -= Time.deltaTime * m_accel[i];
					// The spin speed starts at 640 degrees per second and gains 3 every frame, so
					// how fast it accelerates depends on the frame rate.
					if( m_accel[i] >= 80f ){
						m_accel[i] += 3f;
					}
					
					// 回転が終わったら停止
					if( m_rot[i] <= 0f ){
						m_rotFlg[i] = true;
						m_rot[i] = 0f;
						// Only the last star's stop ends the sequence; with a positive
						// m_diffCount, that star is also the last to appear.
						if( i == m_starCount-1 ){
							m_endFlg = true;
						}
					}
					m_quad[i].transform.localRotation = Quaternion.Euler( 0f, m_rot[i], 0f );
				}
			}
		}
	}
	
	/// <summary>
	/// 星が出たときのパーティクル
	/// </summary>
	private void appStarEffect( Vector3 vecPos )
	{
		GameObject obj = Instantiate( Resources.Load( "Effect/Eff_Star" ) ) as GameObject;
		obj.transform.localPosition = vecPos;
		// The burst is destroyed just before its particle system's duration runs out.
		Destroy( obj, obj.GetComponentInChildren<ParticleSystem>().duration - 0.01f );
	}
	
	/// <summary>
	/// スキップしたとき
	/// </summary>
	public void skipDirection()
	{
		// Skipping shows every quad flat at rotation zero and removes its particle object
		// entirely.
		for( int i = 0; i < m_starCount; i++ ){
			m_quad[i].SetActive( true );
			m_quad[i].transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );
			Destroy( m_particle[i] );
		}
		m_endFlg = true;		
	}

	
	//--- accessor -----------------------------
	
    /// <summary>
    /// 演出終了（プロパティ）
    /// </summary>
    public bool EndFlg
    {
        get { return m_endFlg; }
	}	
	
}
