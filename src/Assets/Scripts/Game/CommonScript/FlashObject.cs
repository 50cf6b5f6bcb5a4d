/*
 * Shows a full-screen white sprite that fades to transparent on its own. flashOn makes the sprite
 * on first use and then only reactivates it. Update lowers the alpha while the flag is set, and
 * hides the sprite and clears FlashFlg when the alpha reaches zero.
 */
using UnityEngine;

//-----------------------------------------------------
// 画面全体の白フラッシュ
//-----------------------------------------------------
public class FlashObject : SpriteObject
{
	//--- private ------------------------------

	/// <summary>
	/// フラッシュが消えるまでの時間
	/// </summary>
	private const float FLASH_SECOND = 0.4f;

	/// <summary>
	/// 白の表示オブジェクト
	/// </summary>
	private GameObject m_whiteObject;

	/// <summary>
	/// 白のスプライト
	/// </summary>
	private UISprite m_whiteSprite;

	/// <summary>
	/// フラッシュ中か
	/// </summary>
	private bool m_flashFlg;

	//--- method -------------------------------

	/// <summary>
	/// フラッシュ中か
	/// </summary>
	public bool FlashFlg
	{
		get { return m_flashFlg; }
	}

	/// <summary>
	/// フラッシュ開始
	/// </summary>
	public void flashOn()
	{
		// The sprite is created only once and kept. Later flashes reuse it by reactivating it and
		// resetting the alpha to 1.
		if( m_whiteObject == null ){
			m_whiteObject = new GameObject();
			m_whiteSprite = createObjectSprite( m_whiteObject, "FlashWhite", "white", 20001 );
			m_whiteObject.transform.parent = gameObject.transform;
			m_whiteObject.transform.localPosition = Vector3.zero;
			m_whiteObject.transform.localScale = new Vector3( 1240f, 800f, 1f );
		}

		m_whiteObject.SetActive( true );
		m_whiteSprite.alpha = 1f;
		m_flashFlg = true;
	}

	private void Update()
	{
		if( m_flashFlg ){
			// 白から透明へ
			m_whiteSprite.alpha -= Time.unscaledDeltaTime / FLASH_SECOND;
			// The alpha is clamped to exactly 0 because overshooting below zero is otherwise
			// possible.
			if( m_whiteSprite.alpha <= 0f ){
				m_whiteSprite.alpha = 0f;
				m_whiteObject.SetActive( false );
				m_flashFlg = false;
			}
		}
	}
}
