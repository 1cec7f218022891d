// Stand-in for Unity's UnityEngine.SceneManagement (engine, not available here): the one scene is rebuilt by the host's
// builder at the end of the current frame.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestSceneLoad(); }
	}
}
