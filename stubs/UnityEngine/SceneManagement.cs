// Stand-in for the Unity engine's scene manager (UnityEngine.SceneManagement).
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame, like Application.LoadLevel.</summary>
        public static void LoadScene(string sceneName) { Application.LoadLevel(sceneName); }

        public static Scene GetActiveScene() { return new Scene { name = Application.loadedLevelName }; }
    }
}
