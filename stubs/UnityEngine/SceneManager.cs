// A plain stand-in for Unity's SceneManager: it loads at the end of the frame, as Unity does.
namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
}
