/// <summary>
/// データ表: ヘルパーの名前と基本攻撃力。
/// </summary>
public class Entity_helper_list : Entity_list<Entity_helper_list.Param>
{
	[System.Serializable]
	public class Param
	{
		public string HelperName;
		public long Atk;
	}
}
