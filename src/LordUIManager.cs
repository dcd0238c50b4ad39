using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows and hides GUIs by name and moves between the UI states of the LordUITransitionManager.
/// A GUI is made once from the prefab Resources "GUI/&lt;name&gt;" under this object and then
/// kept, inactive while hidden.
/// </summary>
public class LordUIManager : MonoBehaviorSingleton<LordUIManager>
{
    const string GUI_PATH = "GUI/";

    public float ReferenceScreenWidth = 1920;
    public float ReferenceScreenHeight = 1080;

    public LordUITransitionManager TransitionManager { get; private set; }

    readonly Dictionary<string, LordUI> loadedGUIs = new Dictionary<string, LordUI>();
    readonly Dictionary<string, LordUI> activeGUIs = new Dictionary<string, LordUI>();
    readonly List<Action> lateUpdateInitCallbacks = new List<Action>();
    LordUICanvas rootCanvas;

    protected override void Initialize()
    {
        TransitionManager = new LordUITransitionManager();
        rootCanvas = GetComponent<LordUICanvas>();
        if (rootCanvas == null)
            rootCanvas = gameObject.AddComponent<LordUICanvas>();
    }

    /// <summary>
    /// Runs the callback once, in the next LateUpdate, when the manager has finished its own start.
    /// </summary>
    public void AddLateUpdateInitCallback(Action callback)
    {
        lateUpdateInitCallbacks.Add(callback);
    }

    void LateUpdate()
    {
        if (lateUpdateInitCallbacks.Count == 0)
            return;
        Action[] callbacks = lateUpdateInitCallbacks.ToArray();
        lateUpdateInitCallbacks.Clear();
        foreach (Action a in callbacks)
            a();
    }

    LordUI GetOrLoadGUI(string guiName)
    {
        LordUI gui;
        if (loadedGUIs.TryGetValue(guiName, out gui) && gui != null)
            return gui;
        GameObject prefab = Resources.Load<GameObject>(GUI_PATH + guiName);
        if (prefab == null)
        {
            Debug.LogError("LordUIManager. No GUI named " + guiName);
            return null;
        }
        GameObject go = Instantiate(prefab, transform);
        go.name = guiName;
        gui = go.GetComponent<LordUI>();
        if (gui == null)
            gui = go.AddComponent<LordUI>();
        gui.guiKey = guiName;
        go.SetActive(false);
        loadedGUIs[guiName] = gui;
        return gui;
    }

    public LordUI ActivateGUI(string guiName, LordUIScreenParameters parameters = null)
    {
        LordUI gui = GetOrLoadGUI(guiName);
        if (gui == null)
            return null;
        activeGUIs[guiName] = gui;
        gui.transform.SetAsLastSibling();
        gui.gameObject.SetActive(true);
        foreach (LordUITransition transition in gui.GetComponentsInChildren<LordUITransition>())
        {
            if (transition.introOnShow)
                transition.StartIntroTransition();
        }
        gui.OnShow(parameters);
        return gui;
    }

    /// <summary>
    /// Nothing animates and every GUI shows on top, so the flags change nothing here.
    /// </summary>
    public LordUI ActivateGUI(string guiName, bool skipAnimations, bool waitForTransitions, bool onTop, LordUIScreenParameters parameters)
    {
        return ActivateGUI(guiName, parameters);
    }

    public void DeactivateGUI(string guiName)
    {
        LordUI gui;
        if (!activeGUIs.TryGetValue(guiName, out gui))
            return;
        activeGUIs.Remove(guiName);
        if (gui == null)
            return;
        gui.OnHide();
        gui.gameObject.SetActive(false);
        if (gui.DestroyOnHide)
        {
            loadedGUIs.Remove(guiName);
            Destroy(gui.gameObject);
        }
    }

    public bool IsActive(string guiName)
    {
        return activeGUIs.ContainsKey(guiName);
    }

    public LordUI GetActiveGUI(string guiName)
    {
        LordUI gui;
        activeGUIs.TryGetValue(guiName, out gui);
        return gui;
    }

    public Dictionary<string, LordUI> GetActiveGUIs()
    {
        return activeGUIs;
    }

    public bool ExecuteTransition(string transitionName, LordUIScreenParameters parameters = null)
    {
        return ExecuteTransition(transitionName, null, false, parameters);
    }

    public bool ExecuteTransition(string transitionName, Action<bool> onEnd)
    {
        return ExecuteTransition(transitionName, onEnd, false, null);
    }

    /// <summary>
    /// Hides the GUIs of the current state that the target state lacks and shows the target's
    /// GUIs (parameters go to each of them). onEnd gets false when the transition cannot be taken
    /// from the current state. The stand-in plays no animations, so skipAnimations changes
    /// nothing.
    /// </summary>
    public bool ExecuteTransition(string transitionName, Action<bool> onEnd, bool skipAnimations, LordUIScreenParameters parameters)
    {
        string target = TransitionManager.GetTargetState(transitionName);
        if (target == null)
        {
            Debug.LogWarningFormat("LordUIManager. No transition {0} from state {1}", transitionName, TransitionManager.CurrentState);
            if (onEnd != null)
                onEnd(false);
            return false;
        }
        List<string> fromGUIs = TransitionManager.GetStateGUIs(TransitionManager.CurrentState);
        List<string> toGUIs = TransitionManager.GetStateGUIs(target);
        TransitionManager.SetState(target, transitionName == LordUITransitionManager.BACK);
        foreach (string g in fromGUIs)
        {
            if (!toGUIs.Contains(g))
                DeactivateGUI(g);
        }
        foreach (string g in toGUIs)
        {
            if (!IsActive(g))
                ActivateGUI(g, parameters);
        }
        if (onEnd != null)
            onEnd(true);
        return true;
    }

    public LordUICanvas GetParentCanvas(GameObject go)
    {
        LordUICanvas canvas = go.GetComponentInParent<LordUICanvas>();
        return canvas != null ? canvas : rootCanvas;
    }

    public Camera GetParentCanvasCamera(GameObject go)
    {
        LordUICanvas canvas = GetParentCanvas(go);
        return canvas != null ? canvas.cam : null;
    }
}
