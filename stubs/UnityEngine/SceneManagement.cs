// Stand-in for the Unity engine: UnityEngine.SceneManagement (scenes registered by the host through Engine).
using UnityEngine;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Queued: the scene is swapped at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.QueueScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
