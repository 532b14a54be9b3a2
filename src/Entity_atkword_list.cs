/// <summary>
/// データ表: タップ時の告白の言葉。
/// </summary>
public class Entity_atkword_list : Entity_list<Entity_atkword_list.Param>
{
	[System.Serializable]
	public class Param
	{
		public string AtkWord;
	}
}
