// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are built by the builders the
// start registers with Engine.RegisterScene; loading destroys what is not kept. Not Unity's code.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = Engine.s_ActiveScene };

        /// <summary>Loads at the start of the next frame, as the engine does.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestLoad(sceneName, null, 0);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(sceneName);

        /// <summary>Completes on a later frame; completed fires once the new scene is awake.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            op.completed += _ => sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            Engine.RequestLoad(sceneName, op, 1);
            return op;
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(sceneName);
    }
}
