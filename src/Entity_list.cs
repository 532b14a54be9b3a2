using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Resources/Data から読み込むデータ表の共通部分。sheetsの各シートが行(TParam)のリストを持つ。
/// </summary>
public class Entity_list<TParam> : ScriptableObject
{
	public List<Sheet> sheets = new List<Sheet>();

	[System.Serializable]
	public class Sheet
	{
		public List<TParam> list = new List<TParam>();
	}
}
