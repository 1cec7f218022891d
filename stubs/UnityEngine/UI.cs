// Stand-in for Unity's uGUI UnityEngine.UI.Text (engine, not available here): keeps its text.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[SerializeField]
		string m_Text = "";

		public string text
		{
			get { return m_Text; }
			set { m_Text = value; }
		}
	}
}
