// Stand-in for UnityEngine.SceneManagement (engine not shipped): there are no scene files; the start builds the one scene in code.

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get { return "Main"; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene(); }

		// No scene file can be loaded again: the objects built by the start stay as they are.
		public static void LoadScene(string sceneName)
		{
			Debug.LogWarning("SceneManager.LoadScene(\"" + sceneName + "\"): the stand-in has no scene files; the current objects stay");
		}
	}
}
