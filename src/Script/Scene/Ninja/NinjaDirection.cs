/*
 * Plays a timed demo sequence by advancing m_dirMode one stage at a time, adding frame time to
 * m_dirCnt and resetting it at each stage change. Between fades the m_allParent group pans
 * sideways and is repositioned while the screen is faded. In the last stage it is pushed toward
 * the camera until endFunction snaps both objects to their final positions. Each frame runs the
 * current stage before base.Update.
 */
using UnityEngine;

/// <summary>
/// 忍者ゲームのデモ演出クラス
/// </summary>
public class NinjaDirection : GameDirection
{
	/// <summary>
	/// 全テクスチャの親オブジェクト
	/// </summary>
	public GameObject m_allParent;

	/// <summary>
	/// Placed in Start, after the first fade and in endFunction; it is never moved per frame.
	/// </summary>
	public GameObject m_blackObject;

	/// <summary>
	/// 初期処理です
	/// </summary>
	public override void Start()
	{
		// 親処理を呼びます
		base.Start();

		// 子テクスチャオブジェクトを操作します
		m_allParent.transform.localPosition = new Vector3(-4.0f, -2.0f, 4.0f);

		m_blackObject.transform.localPosition = new Vector3(-1.5f, -1.0f, -24.5f);
	}

	/// <summary>
	/// 更新処理です
	/// </summary>
	public override void Update()
	{
		switch (m_dirMode)
		{
			// タイトルロゴ表示開始
			case 0:
				// 指定時間経過したとき
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 0.6f)
				{
					// タイトルロゴ表示開始
					m_dirCnt = 0.0f;
					startMainTitle();
					m_dirMode++;
				}
				break;

			// タイトルロゴ表示終了、右から流れてくる
			case 1:
				// 指定時間経過したとき
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2.8f)
				{
					// 右から流れてくる
					m_dirCnt = 0.0f;
					m_fadeObject.startReturnFade(0.5f);
					m_bgmMode = 1;
					m_dirMode++;
				}
				break;

			// 移動中、フェードアウト開始
			case 2:
				// At 0.2 units per second for this stage's 2 seconds, the group pans from x = -4
				// to about x = -3.6.
				moveParent(0.2f);

				// 指定時間経過したとき
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2.0f)
				{
					// フェードアウト開始
					m_fadeObject.startFade(0.5f, 0.5f);
					m_dirCnt = 0.0f;
					m_dirMode++;
				}
				break;

			// フェードアウト中、フェードイン開始
			case 3:
				moveParent(0.2f);

				// フェードアウトが終わったとき
				if (m_fadeObject.WaitFlg)
				{
					// フェードイン開始
					m_allParent.transform.localPosition = new Vector3(4.0f, -1.0f, 4.0f);
					m_blackObject.transform.localPosition = new Vector3(-1.01f, 0.0f, -24.5f);
					m_dirMode++;
				}
				break;

			// 移動中、フェードアウト開始
			case 4:
				// The group was reset to x = 4, so the sign is reversed here and the pan runs the
				// other way.
				moveParent(-0.2f);

				// 指定時間経過したとき
				m_dirCnt += Time.deltaTime;
				if (m_dirCnt >= 2.5f)
				{
					// フェードアウト開始
					m_fadeObject.startFade(0.5f, 0.5f);
					m_dirCnt = 0.0f;
					m_dirMode++;
				}
				break;

			// フェードアウト中、フェードイン開始
			case 5:
				moveParent(-0.2f);

				// フェードアウトが終わったとき
				if (m_fadeObject.WaitFlg)
				{
					// フェードイン開始
					m_allParent.transform.localPosition = new Vector3(0.0f, 0.0f, 6.0f);
					m_dirMode++;
				}
				break;

			// 足るアウト中、カメラが突っ込む
			case 6:
				// At 2 units per second, z falls from 6 to the 0.3 threshold in about 2.85
				// seconds.
				scaleParent(-2.0f);

				// 画面いっぱいになった時
				if (m_allParent.transform.localPosition.z <= 0.3f)
				{
					// 終了
					m_endFlg = true;
					// endFunction sets z to 0.2, so a long final frame that overshoots past 0.3
					// has no effect on the end position.
					endFunction();
				}
				break;
		}

		// 親処理を呼びます
		base.Update();
	}

	/// <summary>
	/// 子オブジェクトを動かす
	/// </summary>
	/// <param name="spd"></param>
	private void moveParent(float spd)
	{
		// 前に動かす
		m_allParent.transform.localPosition += new Vector3(Time.deltaTime * spd, 0.0f, 0.0f);
	}

	/// <summary>
	/// 子オブジェクトを拡大させる
	/// </summary>
	/// <param name="scale"></param>
	private void scaleParent(float scale)
	{
		// 前に動かす
		m_allParent.transform.localPosition += new Vector3(0.0f, 0.0f, Time.deltaTime * scale);
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public override void endFunction()
	{
		// 親処理を呼びます
		base.endFunction();

		// 子テクスチャオブジェクトを操作します
		m_allParent.transform.localPosition = new Vector3(0.0f, 0.0f, 0.2f);

		m_blackObject.transform.localPosition = new Vector3(-1.01f, 0.0f, -24.5f);
	}
}
