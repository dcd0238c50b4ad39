// Stands in for UnityEngine.SceneManagement (Unity engine core): scenes are registered by the host
// (EngineHost.RegisterScene) as a name and a build action; loading one destroys the root objects
// not kept by DontDestroyOnLoad and runs the build action.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        internal int m_Handle;
        internal Scene(int handle) { m_Handle = handle; }

        public int handle => m_Handle;
        public string name => m_Handle == SceneManager.DontDestroyHandle ? "DontDestroyOnLoad" : SceneManager.NameOf(m_Handle);
        /// <summary>
        /// Always built from the scene name under Assets/Scenes in this stub; Unity returns the
        /// path the scene actually has in the project.
        /// </summary>
        public string path => "Assets/Scenes/" + name + ".unity";
        public int buildIndex => m_Handle == SceneManager.DontDestroyHandle ? -1 : m_Handle - 1;
        public bool isLoaded => m_Handle != 0 && (m_Handle == SceneManager.DontDestroyHandle || SceneManager.IsLoaded(m_Handle));
        public bool IsValid() => m_Handle != 0;
        public int rootCount => GetRootGameObjects().Length;
        public GameObject[] GetRootGameObjects()
        {
            var self = this;
            return EngineLoop.s_Roots.Where(g => !g.m_Destroyed && g.scene == self).ToArray();
        }
        public void GetRootGameObjects(List<GameObject> rootGameObjects) { rootGameObjects.Clear(); rootGameObjects.AddRange(GetRootGameObjects()); }
        public static bool operator ==(Scene lhs, Scene rhs) => lhs.m_Handle == rhs.m_Handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.m_Handle != rhs.m_Handle;
        public override bool Equals(object other) => other is Scene s && s.m_Handle == m_Handle;
        public override int GetHashCode() => m_Handle;
    }

    public static class SceneManager
    {
        internal const int DontDestroyHandle = -1;
        static readonly List<(string name, Action build)> s_Registry = new List<(string, Action)>();
        static readonly List<int> s_Loaded = new List<int>();
        static int s_Active;
        static (int handle, LoadSceneMode mode)? s_Pending;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static event UnityAction<Scene, Scene> activeSceneChanged;

        internal static Scene DontDestroyScene => new Scene(DontDestroyHandle);
        internal static string NameOf(int handle) => handle >= 1 && handle <= s_Registry.Count ? s_Registry[handle - 1].name : "";
        internal static bool IsLoaded(int handle) => s_Loaded.Contains(handle);

        internal static void Register(string name, Action build)
        {
            int i = s_Registry.FindIndex(r => r.name == name);
            if (i >= 0) s_Registry[i] = (name, build);
            else s_Registry.Add((name, build));
        }
        internal static void Reset()
        {
            s_Registry.Clear(); s_Loaded.Clear(); s_Active = 0; s_Pending = null;
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }

        public static int sceneCount => s_Loaded.Count;
        public static int sceneCountInBuildSettings => s_Registry.Count;
        public static Scene GetActiveScene() => new Scene(s_Active);
        public static bool SetActiveScene(Scene scene) { if (!scene.isLoaded) return false; var old = GetActiveScene(); s_Active = scene.handle; activeSceneChanged?.Invoke(old, scene); return true; }
        public static Scene GetSceneAt(int index) => new Scene(s_Loaded[index]);
        public static Scene GetSceneByName(string name) { int h = Handle(name); return new Scene(h > 0 && s_Loaded.Contains(h) ? h : 0); }
        /// <summary>
        /// Gives a valid scene for any registered index whether or not it is loaded, unlike Unity,
        /// which returns an invalid scene until that scene is loaded.
        /// </summary>
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(buildIndex + 1 <= s_Registry.Count ? buildIndex + 1 : 0);

        static int Handle(string name)
        {
            int i = s_Registry.FindIndex(r => r.name == name || ("Assets/Scenes/" + r.name + ".unity") == name);
            if (i < 0 && name != null && name.Contains("/")) i = s_Registry.FindIndex(r => r.name == System.IO.Path.GetFileNameWithoutExtension(name));
            return i + 1;
        }
        static int Checked(int handle, string what)
        {
            if (handle < 1 || handle > s_Registry.Count)
                Debug.LogError("Scene '" + what + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return handle;
        }

        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => Request(Checked(Handle(sceneName), sceneName), mode);
        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => Request(Checked(sceneBuildIndex + 1, sceneBuildIndex.ToString()), mode);

        static void Request(int handle, LoadSceneMode mode)
        {
            if (handle < 1 || handle > s_Registry.Count) return;
            if (EngineLoop.InFrame) s_Pending = (handle, mode);   // Unity loads it at the end of the frame
            else Load(handle, mode);
        }

        internal static void ProcessPending()
        {
            if (s_Pending == null) return;
            var p = s_Pending.Value;
            s_Pending = null;
            Load(p.handle, p.mode);
        }

        internal static void Load(int handle, LoadSceneMode mode)
        {
            var scene = new Scene(handle);
            if (mode == LoadSceneMode.Single)
            {
                foreach (var root in EngineLoop.s_Roots.ToArray())
                    if (!root.m_Destroyed && !root.m_DontDestroy) EngineLoop.DestroyNow(root);
                var unloaded = s_Loaded.ToArray();
                s_Loaded.Clear();
                foreach (var h in unloaded) sceneUnloaded?.Invoke(new Scene(h));
                s_Active = handle;
            }
            else if (s_Active == 0) s_Active = handle;
            if (!s_Loaded.Contains(handle)) s_Loaded.Add(handle);
            Time.MarkLevelLoad();
            int prev = s_Active;
            s_Active = handle;   // objects built by the action belong to this scene
            try { s_Registry[handle - 1].build?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            if (mode == LoadSceneMode.Additive) s_Active = prev;
            sceneLoaded?.Invoke(scene, mode);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadAsync(Checked(Handle(sceneName), sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) => LoadAsync(Checked(sceneBuildIndex + 1, sceneBuildIndex.ToString()), mode);

        static AsyncOperation LoadAsync(int handle, LoadSceneMode mode)
        {
            if (handle < 1 || handle > s_Registry.Count) return null;
            var op = new AsyncOperation();
            // progress grows over a few frames up to 0.9, then the scene activates when allowed
            op.Schedule(o =>
            {
                if (o.progress < 0.9f) { o.progress = Mathf.Min(0.9f, o.progress + 0.3f); return false; }
                if (!o.allowSceneActivation) return false;
                Load(handle, mode);
                return true;
            });
            return op;
        }

        /// <summary>
        /// Unloads at once and returns a finished operation, unlike Unity, which completes the
        /// unload over later frames.
        /// </summary>
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            int h = Handle(sceneName);
            var op = new AsyncOperation();
            foreach (var root in new Scene(h).GetRootGameObjects()) EngineLoop.DestroyNow(root);
            s_Loaded.Remove(h);
            if (s_Active == h) s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : 0;   // Unity makes another loaded scene active
            sceneUnloaded?.Invoke(new Scene(h));
            op.Complete();
            return op;
        }
    }
}
