/*
 * Collects the direct children of a GameObject in transform order and can skip the inactive ones.
 * Grandchildren are never included.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 便利関数
/// </summary>
public class Utility
{
	/// <summary>
	/// 子のGameObjectを取得する
	/// </summary>
	/// <param name="parent">親</param>
	/// <param name="includeInactive">非アクティブの子も含めるか</param>
	public static IEnumerable<GameObject> GetChildren(GameObject parent, bool includeInactive)
	{
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < parent.transform.childCount; i++)
		{
			GameObject child = parent.transform.GetChild(i).gameObject;
			// The check uses activeSelf, so a child switched on under an inactive parent still
			// counts as active.
			if (includeInactive || child.activeSelf)
			{
				children.Add(child);
			}
		}
		return children;
	}
}
