/// <summary>
/// データ表: 美少女のセリフ(成功時・逃げられた時)。
/// </summary>
public class Entity_talk_list : Entity_list<Entity_talk_list.Param>
{
	[System.Serializable]
	public class Param
	{
		public string WinWord;
		public string LoseWord;
	}
}
