/*
 * Stores a serialized list of rows, each holding targetValue and three integer parameters, as an
 * asset.
 */
using UnityEngine;
using System.Collections.Generic;

public class Entity_Difficulty : ScriptableObject
{
	public List<Param> param = new List<Param> ();

	[System.SerializableAttribute]
	public class Param
	{
		public int targetValue;
		public int param1;
		public int param2;
		public int param3;
	}
}
