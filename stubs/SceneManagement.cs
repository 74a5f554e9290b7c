// Stand-in for the engine's scene manager: a scene is built by the builder the host registered for
// its name; the objects made while it runs, and the objects below them, belong to it. Not the real
// engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Additive }

    public class Scene
    {
        public string name;
        public GameObject[] GetRootGameObjects()
        {
            return EngineHost.objects.Where(go => go.transform.parent == null && !go.destroyed && go.scene == this).ToArray();
        }
    }

    public class AsyncOperation { }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly Scene dontDestroyScene = new Scene { name = "DontDestroyOnLoad" };
        internal static Scene loadingScene;
        internal static readonly List<Action> pending = new List<Action>();

        internal static bool loading { get { return loadingScene != null; } }
        internal static Scene creationScene { get { return loadingScene ?? (scenes.Count > 0 ? scenes[0] : null); } }

        // The host registers what builds each scene.
        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        public static int sceneCount { get { return scenes.Count; } }
        public static Scene GetSceneAt(int index) { return scenes[index]; }

        // Like the engine, the scene is loaded at the end of the frame.
        public static void LoadScene(string name, LoadSceneMode mode) { pending.Add(() => Load(name)); }
        public static AsyncOperation UnloadSceneAsync(string name)
        {
            pending.Add(() =>
            {
                Scene scene = scenes.Find(s => s.name == name);
                if (scene == null) return;
                foreach (GameObject go in scene.GetRootGameObjects()) EngineHost.DestroyNow(go);
                scenes.Remove(scene);
            });
            return new AsyncOperation();
        }

        // Builds the scene now: Awake runs on its active objects once all of them are made.
        public static Scene Load(string name)
        {
            Scene scene = new Scene { name = name };
            scenes.Add(scene);
            loadingScene = scene;
            try { builders[name](); }
            finally { loadingScene = null; }
            foreach (GameObject go in EngineHost.objects.ToArray())
                if (go.scene == scene && go.transform.parent == null) EngineHost.AwakeHierarchy(go);
            return scene;
        }
    }
}
