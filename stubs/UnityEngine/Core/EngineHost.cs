// The host's handle on the Unity engine core stand-in (no Unity counterpart): runs frames, presses keys,
// registers what each scene holds, resets everything for tests, and lets the start program walk the objects.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        // When true, Debug.Log and warnings are not printed (errors still are).
        public static bool Quiet { get; set; }

        public static void RunFrame() => EngineLoop.RunFrame();
        public static void RunFrames(int n) { for (int i = 0; i < n; i++) EngineLoop.RunFrame(); }

        // The key is down (GetKeyDown/GetKey) during the next frame, up (GetKeyUp) the frame after.
        public static void PressKey(KeyCode key) => Input.Queue(key);
        // A click of the mouse (and touch) at a screen point, down for the next frame.
        public static void ClickMouse(Vector2 screenPosition, int button = 0)
        {
            Input.mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
            Input.Queue(KeyCode.Mouse0 + button);
        }
        // A finger on the screen: down at a screen point from the next frame (mouse button 0, as Unity turns a
        // touch into the mouse), moved, and up the frame after its release.
        public static void Touch(Vector2 screenPosition) { MoveTouch(screenPosition); Input.SetFinger(true); }
        public static void MoveTouch(Vector2 screenPosition) => Input.mousePosition = new Vector3(screenPosition.x, screenPosition.y, 0f);
        public static void ReleaseTouch() => Input.SetFinger(false);
        public static void SetAxis(string axisName, float value) => Input.SetAxis(axisName, value);
        public static void SetInternetReachability(NetworkReachability value) => Application.internetReachability = value;

        // Registers a scene: its name (build index = order of registration) and the action that builds it.
        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);
        public static void LoadScene(string name) => SceneManager.LoadScene(name);

        // The root GameObjects of every loaded scene (DontDestroyOnLoad ones included), in order.
        public static IEnumerable<GameObject> RootObjects => EngineLoop.s_Roots.Where(g => !g.m_Destroyed).ToArray();
        // Every live GameObject, in hierarchy order.
        public static IEnumerable<GameObject> AllObjects => EngineLoop.SceneObjects().ToArray();

        // Raised every frame after the Update calls, for stand-ins of plug-ins that run over frames
        // (tweens and the like). Reset does not clear it.
        public static event Action FrameUpdate;
        internal static void RaiseFrameUpdate()
        {
            var h = FrameUpdate;
            if (h == null) return;
            foreach (Action a in h.GetInvocationList())
            {
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static bool QuitRequested => Application.isQuitting;

        // Destroys everything and clears scenes, time, input, cached resources and PlayerPrefs in memory.
        public static void Reset()
        {
            bool quiet = Quiet;
            EngineLoop.Reset();
            SceneManager.Reset();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.ResetMemory();
            Resources.ClearCache();
            Application.ResetQuit();
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Quiet = quiet;
        }
    }
}
