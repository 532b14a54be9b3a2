/// <summary>
/// データ表: 美少女。0行目はランダムな美少女のひな型、1行目からは固定の美少女。
/// </summary>
public class Entity_enemy_list : Entity_list<Entity_enemy_list.Param>
{
	[System.Serializable]
	public class Param
	{
		public int EnemyID;
		public string EnemyName;
		public int BodyNum;
		public int FaceNum;
		public int HairFNum;
		public int HairBNum;
		public long Hp;
		public int TalkID;
	}
}
