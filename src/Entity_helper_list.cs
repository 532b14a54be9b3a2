using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Resources/Data から読み込むデータ表。sheetsの各シートが行(Param)のリストを持つ。
/// </summary>
public class Entity_helper_list : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public List<Param> list = new List<Param>();
	}

	[System.Serializable]
	public class Param
	{
		public string HelperName;
		public long Atk;
	}
}
