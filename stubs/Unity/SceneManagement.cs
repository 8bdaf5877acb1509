// Stands in for the Unity engine: UnityEngine.SceneManagement (scenes are built by the host through StandIn.SceneBuilder).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    public struct Scene
    {
        internal int _handle;

        public int handle { get { return _handle; } }
        public string name { get { return SceneManager.Data(this)?.Name; } }
        /// <summary>
        /// The path is the scene's name here, whereas Unity gives the scene's asset path, such as a
        /// path under the Assets folder ending in ".unity".
        /// </summary>
        public string path { get { return name; } }
        public int buildIndex { get { return SceneManager.Data(this)?.BuildIndex ?? -1; } }
        public bool isLoaded { get { return SceneManager.Data(this)?.Loaded ?? false; } }
        public int rootCount { get { return GetRootGameObjects().Length; } }

        public bool IsValid() { return SceneManager.Data(this) != null; }

        public GameObject[] GetRootGameObjects()
        {
            int h = _handle;
            return Runtime.LiveObjects().Where(g => g.transform.parent == null && g._scene._handle == h).ToArray();
        }

        public static bool operator ==(Scene a, Scene b) { return a._handle == b._handle; }
        public static bool operator !=(Scene a, Scene b) { return a._handle != b._handle; }
        public override bool Equals(object other) { return other is Scene && ((Scene)other)._handle == _handle; }
        public override int GetHashCode() { return _handle; }
    }

    public static class SceneManager
    {
        internal sealed class SceneData
        {
            public int Handle;
            public string Name;
            public int BuildIndex;
            public bool Loaded;
        }

        sealed class Pending
        {
            public string Name;
            public LoadSceneMode Mode;
            public AsyncOperation Operation;
            public Scene Unload;
            public bool IsUnload;
        }

        static readonly List<SceneData> Scenes = new List<SceneData>();
        static readonly List<Pending> Queue = new List<Pending>();
        static readonly SceneData DontDestroy = new SceneData { Handle = -1, Name = "DontDestroyOnLoad", BuildIndex = -1, Loaded = true };
        static int _nextHandle = 1;
        static Scene _active;
        static Scene? _loading;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static Scene DontDestroyScene { get { return new Scene { _handle = -1 }; } }
        internal static bool IsLoading { get { return _loading.HasValue; } }
        internal static Scene SceneForNewObjects { get { return _loading ?? _active; } }

        internal static SceneData Data(Scene s)
        {
            if (s._handle == -1)
                return DontDestroy;
            return Scenes.FirstOrDefault(d => d.Handle == s._handle);
        }

        public static int sceneCount { get { return Scenes.Count; } }
        public static int sceneCountInBuildSettings { get { return StandIn.BuildScenes.Count; } }

        public static Scene GetActiveScene() { return _active; }

        public static bool SetActiveScene(Scene scene)
        {
            SceneData d = Data(scene);
            if (d == null || !d.Loaded || scene._handle == -1)
                return false;
            Scene previous = _active;
            _active = scene;
            if (previous != scene && activeSceneChanged != null)
                Safe(() => activeSceneChanged(previous, scene));
            return true;
        }

        public static Scene GetSceneAt(int index) { return new Scene { _handle = Scenes[index].Handle }; }

        public static Scene GetSceneByName(string name)
        {
            SceneData d = Scenes.FirstOrDefault(s => s.Name == name);
            return new Scene { _handle = d != null ? d.Handle : 0 };
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            SceneData d = Scenes.FirstOrDefault(s => s.BuildIndex == buildIndex);
            return new Scene { _handle = d != null ? d.Handle : 0 };
        }

        static string NameOf(int buildIndex) { return StandIn.BuildScenes[buildIndex]; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            Queue.Add(new Pending { Name = sceneName, Mode = mode });
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            Queue.Add(new Pending { Name = sceneName, Mode = mode, Operation = op });
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return UnloadSceneAsync(GetSceneByName(sceneName)); }
        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) { return UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex)); }

        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            SceneData d = Data(scene);
            if (d == null || scene._handle == -1 || !d.Loaded || Scenes.Count(s => s.Loaded) <= 1)
            {
                Debug.LogError("Unloading the last loaded scene or an invalid scene is not supported.");
                return null;
            }
            var op = new AsyncOperation();
            Queue.Add(new Pending { Unload = scene, IsUnload = true, Operation = op });
            return op;
        }

        // Runs at the start of each frame: the loads and unloads asked for since the last one.
        internal static void RunPending()
        {
            while (Queue.Count > 0)
            {
                Pending p = Queue[0];
                if (p.Operation != null && !p.Operation.allowSceneActivation)
                    return;
                Queue.RemoveAt(0);
                if (p.IsUnload)
                    Unload(p.Unload);
                else
                    Load(p.Name, p.Mode);
                if (p.Operation != null)
                    p.Operation.Complete();
            }
        }

        static void Unload(Scene scene)
        {
            SceneData d = Data(scene);
            if (d == null || !d.Loaded)
                return;
            foreach (GameObject g in scene.GetRootGameObjects())
                Runtime.DestroyNow(g);
            d.Loaded = false;
            Scenes.Remove(d);
            if (_active == scene)
            {
                SceneData next = Scenes.FirstOrDefault(s => s.Loaded);
                _active = new Scene { _handle = next != null ? next.Handle : 0 };
            }
            if (sceneUnloaded != null)
                Safe(() => sceneUnloaded(scene));
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData old in Scenes.ToArray())
                    Unload(new Scene { _handle = old.Handle });
                Runtime.DestroyAll(g => g._scene._handle != -1);
            }
            // Any name loads, even one missing from StandIn.BuildScenes, and then gets buildIndex
            // -1 because IndexOf finds nothing; Unity instead logs an error and loads nothing when
            // a scene has not been added to the build settings.
            var data = new SceneData { Handle = _nextHandle++, Name = name, BuildIndex = StandIn.BuildScenes.IndexOf(name), Loaded = false };
            Scenes.Add(data);
            var scene = new Scene { _handle = data.Handle };
            if (mode == LoadSceneMode.Single || !_active.IsValid())
                _active = scene;
            Scene? prev = _loading;
            _loading = scene;
            try
            {
                // The scene's objects come only from the host's SceneBuilder callback, and with no
                // builder the scene loads empty; Unity instead builds the objects from the scene
                // asset.
                if (StandIn.SceneBuilder != null)
                    StandIn.SceneBuilder(name);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                _loading = prev;
            }
            data.Loaded = true;
            Time.LevelLoadTime = Time.time;
            if (sceneLoaded != null)
                Safe(() => sceneLoaded(scene, mode));
        }

        static void Safe(System.Action call)
        {
            try
            {
                call();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Reset()
        {
            Scenes.Clear();
            Queue.Clear();
            _active = default(Scene);
            _loading = null;
            sceneLoaded = null;
            sceneUnloaded = null;
            activeSceneChanged = null;
        }
    }
}
