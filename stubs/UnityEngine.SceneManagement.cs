// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): the scene asked for replaces
// the whole scene at the end of the frame (see Engine.Step).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Engine.sceneToLoad = sceneName;
        }
    }
}
