/*
 * Spawns beer miss particle prefabs under this object and ages them every frame. After 1.7 seconds
 * of playback each system's start lifetime shrinks and its gravity rises. At 2.0 seconds it is
 * removed from the list and destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ビアミス時のパーティクル発生クラス
/// アタッチされているゲームオブジェクトに設置する
/// </summary>
public class BeerParticle : MonoBehaviour {
	
	/// <summary>
	/// Holds only live spawned particles. Update removes entries once they reach 2.0 seconds.
	/// </summary>
	private List<GameObject> m_ptclList = new List<GameObject>();
	
	//他クラスから呼ばれる関数
	public void appBeerParticle(Vector3 vecPos)
	{
		//パーティクル位置設定
		GameObject ptcl = Instantiate(Resources.Load("Effect/Eff_Beer_02")) as GameObject;
		ptcl.transform.parent = gameObject.transform;
		ptcl.transform.localPosition = vecPos;
		
		//リストに追加
		m_ptclList.Add(ptcl);
	}
	
	//アップデート
	public void Update()
	{
		//リスト中のパーティクルが次第に縮んで消えていく
		if(m_ptclList.Count > 0)
		{
			//縮小
			foreach(GameObject obj in m_ptclList)
			{
				ParticleSystem ptSys = obj.particleSystem;
				// Between 1.7 and 2.0 seconds, the start lifetime drops by 1 per second and
				// gravity rises by 40 per second, so particles fall and vanish.
				if(ptSys.time >= 1.7f)
				{
					ptSys.startLifetime -= Time.deltaTime;
					ptSys.gravityModifier += Time.deltaTime * 40.0f;
				}
			}
			
			//生存時間越えたら消す(リストからも削除)
			List<GameObject> removeList = new List<GameObject>();
			// RemoveAll both drops expired entries and records them, so the list no longer holds
			// them when they are destroyed below.
			m_ptclList.RemoveAll((obj) => {
				ParticleSystem ptSys = obj.particleSystem;
				bool isWillRemove = ptSys.time >= 2.0f;	// 削除かどうか
				if(isWillRemove){
					removeList.Add(obj);
				}             
				return isWillRemove;
			});
			
			// The objects are destroyed only after the list has been compacted.
			foreach(GameObject rObj in removeList){
				Destroy(rObj);
			}
		}
	}
}
