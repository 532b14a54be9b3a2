/// <summary>
/// データ表: ランダムな美少女の名前(姓・名)。
/// </summary>
public class Entity_name_list : Entity_list<Entity_name_list.Param>
{
	[System.Serializable]
	public class Param
	{
		public string FirstName;
		public string SecondName;
	}
}
