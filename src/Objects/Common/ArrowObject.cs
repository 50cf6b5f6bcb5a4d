using UnityEngine;

/// <summary>
/// スクロールの横に出す矢印の基底クラス
/// </summary>
public class ArrowObject : MonoBehaviour {

	// 矢印オブジェクト
	public GameObject[] m_arrowArray;

	// 矢印を出してよいか
	private bool m_allActive = false;

	// Use this for initialization
	public virtual void Start () {
		// 最初は全部隠しておく
		for(int i = 0; i < m_arrowArray.Length; i++){
			m_arrowArray[i].SetActive(false);
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
	}

	public bool AllActive {
		get { return m_allActive; }
		set { m_allActive = value; }
	}
}
