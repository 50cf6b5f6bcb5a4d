/*
 * Base for components that spawn NGUI sprites. It adds or updates a UISprite on a given object,
 * using m_sceneAtlas, which has to be assigned first. The three-argument overload takes its depth
 * from the shared GameMain.SceneDepth counter, so each newly created sprite draws above the one
 * created before it.
 */
using UnityEngine;

//-----------------------------------------------------
// スプライトを扱うクラス
//-----------------------------------------------------
public class SpriteObject : MonoBehaviour
{
	/// <summary>
	/// シーンのアトラス
	/// </summary>
	public UIAtlas m_sceneAtlas;


	/// <summary>
	/// スプライトの作成
	/// </summary>
	protected UISprite createObjectSprite( GameObject sceneObj, string objName, string sprName )
	{
		// The pre-increment means that if SceneDepth is 5, the sprite gets depth 6 and the counter
		// is left at 6.
		return createObjectSprite( sceneObj, objName, sprName, ++GameMain.SceneDepth );
	}
	
	/// <summary>
	/// スプライトの作成 - depth指定
	/// </summary>
	protected UISprite createObjectSprite( GameObject sceneObj, string objName, string sprName, int depth )
	{
		sceneObj.name = objName;
		UISprite spr = sceneObj.AddComponent <UISprite>();
		spr.atlas = m_sceneAtlas;
		spr.spriteName = sprName;
		spr.depth = depth;

		return spr;
	}


	/// <summary>
	/// スプライトの変更
	/// </summary>
	protected UISprite changeObjectSprite( GameObject sceneObj, string objName, string sprName )
	{
		sceneObj.name = objName;
		// The object must already have a UISprite; only the name and sprite change, and the atlas
		// stays the same.
		UISprite spr = sceneObj.GetComponent <UISprite>();
		spr.spriteName = sprName;
		
		return spr;
	}

}
