// Stand-in for Unity's SceneManager: LoadScene at the end of the frame destroys what is not DontDestroyOnLoad,
// lets the host build the new scene's objects (Engine.SceneBuilder) and fires sceneLoaded.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static Scene active;
        static string pending;
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static void LoadScene(string sceneName) { pending = sceneName; }

        /// <summary>Opens the first scene at start, as the player does.</summary>
        public static void Open(string sceneName) { pending = sceneName; LoadPending(); }

        internal static void LoadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            active = new Scene { name = sceneName };
            Engine.ChangeScene(sceneName);
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }

        internal static void Reset() { pending = null; active = default(Scene); sceneLoaded = null; }
    }
}

