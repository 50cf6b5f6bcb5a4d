using UnityEngine;

/// <summary>
/// カスタム時の矢印クラス
/// </summary>
public class CustomArrow : ArrowObject {

	public CustomIcon m_customIcon;

	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {

		if(AllActive){
			// 基礎の矢印
			for(int i = 0; i < 2; i++){
				m_arrowArray[i].SetActive(m_customIcon.checkArrowActive(i));
			}
			m_arrowArray[2].SetActive(true);
			m_arrowArray[3].SetActive(true);
		} else {
			for(int i = 0; i < m_arrowArray.Length; i++){
				m_arrowArray[i].SetActive(false);
			}
		}
		base.Update();
	}
}
