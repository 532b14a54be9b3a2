// Stand-in for Unity's uGUI (UnityEngine.UI): not Unity. A Text holds its string and colour, which the example
// prints; a Button is only a component that the scene carries.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public Color color = new Color(1, 1, 1);
	}

	public class Button : MonoBehaviour { }
}
