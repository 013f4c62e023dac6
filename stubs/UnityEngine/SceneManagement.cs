// Stand-in for the Unity engine's scene loading (UnityEngine.SceneManagement.SceneManager): a scene is
// the builder registered for its name with UnityStandIn.Engine.RegisterScene. Not Unity; see README.
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { UnityStandIn.Engine.LoadScene(sceneName); }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            return new AsyncOperation();
        }
    }
}
