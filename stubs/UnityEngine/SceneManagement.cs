// Stand-in for UnityEngine.SceneManagement: the active scene's name, and LoadScene.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; }
        internal Scene(string name) { this.name = name; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene(EngineHost.SceneName);

        // Destroys every object not kept with DontDestroyOnLoad, then the host's builder for
        // that scene (EngineHost.SceneBuilders) makes the new one.
        public static void LoadScene(string sceneName)
        {
            foreach (GameObject g in Engine.roots.ToArray()) if (!g.keep) Engine.DestroyNow(g);
            EngineHost.SceneName = sceneName;
            if (EngineHost.SceneBuilders.TryGetValue(sceneName, out System.Action build)) build();
        }
    }
}
