// Stand-in for UnityEngine.SceneManagement.SceneManager (engine not available here): the load runs
// at the end of the frame through the scene builder the host registered (EngineHost.RegisterSceneLoader).
namespace UnityEngine.SceneManagement
{
    public class SceneManager
    {
        public static void LoadScene(string sceneName) { EngineHost.sceneToLoad = sceneName; }
    }
}
