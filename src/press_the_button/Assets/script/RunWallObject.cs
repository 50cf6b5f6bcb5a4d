/*
 * Spawns composite walls at the right, moves them left each frame and breaks them apart when they
 * reach the left edge or when their arrow is chosen. appRunWall builds a wall from child sprites
 * and a particle effect and records it with its arrow index in m_wallList. updateRunWall must run
 * every frame: it moves live walls, spins their tires, breaks walls crossing x = -220 and deletes
 * broken walls 0.5 seconds later. Children are looked up by name, so names given at creation must
 * match.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunWallObject : SpriteObject {

	private Vector3 DAIZA_S_SIZE = new Vector3(128f,81f,1f);
	private Vector3 DAIZA_SIZE = new Vector3(96f,88f,1f);
	private Vector3 TIRE_SIZE = new Vector3(26f,25f,1f);
	private Vector3 WALL_S_SIZE = new Vector3(62f,47f,1f);
	private Vector3 WALL_B_SIZE = new Vector3(38f,202f,1f);
	private Vector3 WALL_T_SIZE = new Vector3(37f,108f,1f);
	private Vector3 ALERT_SIZE = new Vector3(160f,160f,1f);
	private Vector3 PLATE_SIZE = new Vector3(128f,128f,1f);

	private Vector3 DAIZA_S_POS = new Vector3(17f,-10f,0f);
	private Vector3 DAIZA_POS = Vector3.zero;
	private Vector3 TIRE_POS = new Vector3(29f,-37f,0f);
	private Vector3 WALL_S_POS = new Vector3(11f,14f,0f);
	private Vector3 WALL_B_POS = new Vector3(0f,90f,0f);
	private Vector3 WALL_T_POS = new Vector3(-0.5f,210f,0f);
	private Vector3 ALERT_POS = new Vector3(0f,340f,0f);
	private Vector3 PARTICLE_POS = new Vector3(0f,-64,0f);
	private Vector3 PLATE_POS = new Vector3(0f,240f,0f);
	private Vector3 DEFAULT_POS = new Vector3(740f,-240f,0f);

	private List<WallData> m_wallList = new List<WallData>();	//!<壁のリスト

	/// <summary>
	/// Tracks one spawned wall; once destroyFlg is set the wall stops moving and destroyCnt counts
	/// seconds toward its removal.
	/// </summary>
	private class WallData
	{
		public GameObject wallObject = null;	//!<壁のオブジェクト
		public bool destroyFlg = false;			//!<削除された or 削除中
		public float destroyCnt = 0f;			//!<削除用のカウント
		/// <summary>
		/// Holds the arrow index 0 to 7 chosen in appRunWall, not degrees; destroyWall compares
		/// against this index.
		/// </summary>
		public int arrowAngle = 0;				//!<矢印の角度

		public WallData(GameObject wallObj, int arrow){
			wallObject = wallObj;
			arrowAngle = arrow;
		}

		//破壊
		public void setDestroy(){

			//影の破壊
			Destroy(wallObject.transform.FindChild("Wall_Shadow").gameObject);
			Destroy(wallObject.transform.FindChild("Daiza_Shadow").gameObject);

			// Setting destroyFlg removes the wall from movement and from destroyWall's matching,
			// so a wall is broken only once.
			destroyFlg = true;

			//けっこうめんどくさい破壊処理

			for(int i = 0; i < wallObject.transform.childCount;i++){
				GameObject obj = wallObject.transform.GetChild(i).gameObject;
				// Children named Alert are hidden; every other child gets a Rigidbody2D and an
				// upward push with a random sideways force of -80 to 79, so the parts fall apart
				// under gravity.
				if(obj.name == "Alert"){
					//警告の処理
					obj.GetComponent<TweenAlpha>().enabled = false;
					obj.GetComponent<UISprite>().alpha = 0f;

				}else{
					//他のパーツの処理
					Rigidbody2D rigid = obj.AddComponent<Rigidbody2D>();
					rigid.mass = 1f;
					rigid.angularDrag = 0.05f;
					rigid.gravityScale = 1f;
					// fixedAngle stops physics rotation; the spin comes from the tween on the
					// whole wall, to a random angle of -80 to 79 degrees, while the wall fades out
					// over 0.8 seconds.
					rigid.fixedAngle = true;

					TweenRotation.Begin(wallObject, 0.5f, Quaternion.Euler(0,0,Random.Range(-80,80)));
					TweenAlpha.Begin(wallObject, 0.8f, 0f);

					rigid.AddForce(new Vector2(Random.Range(-80,80),80));

					//パーティクルの破壊
					wallObject.transform.FindChild("WallParticle").gameObject.SetActive(false);
				}
			}

		}

	}

	/// <summary>
	/// type picks the wall sprites: 0 gives names ending in 01b and 01t.
	/// </summary>
	public void appRunWall(int type){

		GameObject wallObj = new GameObject("Wall");
		wallObj.transform.parent = base.gameObject.transform;
		wallObj.transform.localPosition = DEFAULT_POS;
		wallObj.transform.localScale = Vector3.one;
		
		//台座の影生成
		GameObject daizaSObj = new GameObject();
		createObjectSprite(daizaSObj,"Daiza_Shadow","st01_daiza_shadow");
		daizaSObj.transform.parent = wallObj.transform;
		daizaSObj.transform.localPosition = DAIZA_S_POS;
		daizaSObj.transform.localScale = DAIZA_S_SIZE;
		
		//台座生成
		GameObject daizaObj = new GameObject("Daiza");
		createObjectSprite(daizaObj,"Daiza","st01_daiza_01");
		daizaObj.transform.parent = wallObj.transform;
		daizaObj.transform.localPosition = DAIZA_POS;
		daizaObj.transform.localScale = DAIZA_SIZE;

		//タイヤ生成
		GameObject[] tireObj = new GameObject[2];
		for(int i = 0;i < 2;i++){
			tireObj[i] = new GameObject();
			createObjectSprite(tireObj[i],"Tire","st01_wall_tire");
			tireObj[i].transform.parent = wallObj.transform;
			tireObj[i].transform.localPosition = i == 0 ? TIRE_POS : new Vector3(-TIRE_POS.x, TIRE_POS.y, TIRE_POS.z);
			tireObj[i].transform.localScale = TIRE_SIZE;
		}

		//壁の影生成
		GameObject wallSObj = new GameObject();
		// setDestroy removes children named Wall_Shadow and Daiza_Shadow, and updateRunWall spins
		// those named Tire.
		createObjectSprite(wallSObj,"Wall_Shadow","st01_wall_shadow");
		wallSObj.transform.parent = wallObj.transform;
		wallSObj.transform.localPosition = WALL_S_POS;
		wallSObj.transform.localScale = WALL_S_SIZE;
		
		//壁（下側）生成
		GameObject wallBObj = new GameObject();
		createObjectSprite(wallBObj,"Wall_B","st01_wall_0"+(type+1)+"b");
		wallBObj.transform.parent = wallObj.transform;
		wallBObj.transform.localPosition = WALL_B_POS;
		wallBObj.transform.localScale = WALL_B_SIZE;
		
		//壁（上側）生成
		GameObject wallTObj = new GameObject();
		createObjectSprite(wallTObj,"Wall_T","st01_wall_0"+(type+1)+"t");
		wallTObj.transform.parent = wallObj.transform;
		wallTObj.transform.localPosition = WALL_T_POS;
		wallTObj.transform.localScale = WALL_T_SIZE;

		//プレート生成
		GameObject plateParentObject = new GameObject("PlateParent");
		plateParentObject.transform.parent = wallObj.transform;
		plateParentObject.transform.localPosition = PLATE_POS;
		plateParentObject.transform.localScale = Vector3.one;

		GameObject plateObj = new GameObject();
		createObjectSprite(plateObj,"Plate","st01_plate");
		plateObj.transform.parent = plateParentObject.transform;
		plateObj.transform.localPosition = Vector3.zero;
		plateObj.transform.localScale = PLATE_SIZE;

		//矢印生成
		int arrowRand = 2;
		while(arrowRand == 2 || arrowRand == 6) arrowRand = Random.Range(0,8);
		GameObject arrowObj = new GameObject();
		createObjectSprite(arrowObj,"Arrow","st01_arrow");
		arrowObj.transform.parent = plateParentObject.transform;
		arrowObj.transform.localPosition = Vector3.zero;
		arrowObj.transform.localScale = PLATE_SIZE;
		// arrowRand starts at 2 so the loop draws at least once; 2 and 6 are rejected, leaving 0,
		// 1, 3, 4, 5 or 7, and the rotation is index times 45, so 3 gives 135 degrees.
		arrowObj.transform.localRotation = Quaternion.Euler(0,0,arrowRand*45);

		Singleton<SoundPlayer>.instance.playSE("Alert");

		//パーティクル生成
		GameObject particleObj = (GameObject)Instantiate(Resources.Load("Effect/Eff_Aura_mini"));
		// setDestroy deactivates this effect by the name WallParticle.
		particleObj.name = "WallParticle";
		particleObj.transform.parent = wallObj.transform;
		particleObj.transform.localPosition = PARTICLE_POS;
		particleObj.transform.localScale = Vector3.one;
		particleObj.renderer.material.renderQueue = 10000;	//最前面へ


		//リストに加える
		WallData wData = new WallData(wallObj, arrowRand);
		m_wallList.Add(wData);

	}

	//更新。左端まで到達した壁があればtrueを返す
	public bool updateRunWall(float moveSpd){

		// The wall moves moveVal / 2 per frame; at moveSpd 1 that is 125 units per second, so the
		// trip from x = 740 to -220 takes about 7.7 seconds.
		float moveVal = Time.deltaTime * 250f * moveSpd;
		float rotVal = Time.deltaTime * 500f * moveSpd;
		bool reachFlg = false;

		foreach(WallData wData in m_wallList){
			if(!wData.destroyFlg){
				//壁の移動
				GameObject wallObj = wData.wallObject;
				Vector3 pos = wallObj.transform.localPosition;
				pos.x -= moveVal / 2f;
				wallObj.transform.localPosition = pos;

				//タイヤの回転
				foreach(GameObject child in Utility.GetChildren(wallObj, false)){
					if(child.name == "Tire"){
						child.transform.Rotate(new Vector3(0f,0f,-rotVal));
					}
				}

				//左端まで到達したら破壊
				if(pos.x <= -220f){
					// Only live walls are tested and setDestroy sets destroyFlg, so each wall
					// reports reaching the edge in one frame only.
					wData.setDestroy();
					reachFlg = true;
				}
			}else{
				// Broken walls are no longer moved; they only count time toward removal.
				wData.destroyCnt += Time.deltaTime;
			}
		}

		//破壊から一定時間たった壁を削除
		List<GameObject> removeList = new List<GameObject>();
		// Removal happens after the foreach because changing m_wallList inside it would throw; the
		// removed walls are collected so exactly those objects are destroyed.
		m_wallList.RemoveAll((WallData obj) => {
			bool removeFlg = false;
			if(obj.destroyCnt >= 0.5f){
				removeFlg = true;
				removeList.Add(obj.wallObject);
			}
			return removeFlg;
		});
		foreach(GameObject removeObj in removeList){
			Destroy(removeObj);
		}

		return reachFlg;
	}

	//指定した角度の矢印を持つ壁を破壊
	public GameObject destroyWall(int angle){

		foreach(WallData wData in m_wallList){
			if(!wData.destroyFlg && wData.arrowAngle == angle){
				wData.setDestroy();
				// Walls are searched in spawn order, so the oldest match wins; the returned object
				// is destroyed about 0.5 seconds later by updateRunWall, and null means no live
				// wall has that index.
				return wData.wallObject;
			}
		}
		return null;
	}

				
}
