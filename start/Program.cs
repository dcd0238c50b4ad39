using System;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The phone: registers the scenes, loads StarterScene and runs frames as standard input asks, one
/// command a line, until quit or the end of input:
/// frames N | key KEYCODE | click NAME (a Button, or a Toggle it switches) | type NAME TEXT (an input
/// field's text or a slider's value) | drag NAME TARGET (a UI drag from one object onto another) |
/// screen | quit, and a finger on the
/// screen (x right, y up, in pixels of the 1080x1920 screen): touch X Y (down, one frame) |
/// move X Y [FRAMES] (moves there in even steps over FRAMES frames, default 1) | release (up, one
/// frame) | swipe X1 Y1 X2 Y2 FRAMES (touch, move, release). While the finger is down a frame takes
/// at least 1/30 s of real time, as the game times gestures by the clock. The scene opened first is
/// the one named on the command line (e.g. PlayerEditor, TeamEditor), as the editor opens a scene, else StarterScene.
/// NAME is a GameObject's name or the end of its path (e.g. MainMenu/playButton); NAME#N picks the
/// N-th of several in the hierarchy (e.g. eventsItemPrefab/playButton#1 in a list).
/// </summary>
public static class Program
{
    static bool fingerDown;

    public static void Main(params string[] args)
    {
        Scenes.Register();
        EngineHost.LoadScene(args.Length > 0 ? args[0] : "StarterScene");
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
                continue;
            Console.WriteLine("> " + line);
            string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? words[1].Trim() : "";
            if (words[0] == "quit")
                break;
            else if (words[0] == "frames")
                Frames(int.Parse(rest));
            else if (words[0] == "key")
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
            else if (words[0] == "click" || words[0] == "type" || words[0] == "drag")
            {
                // As the engine's event system does, an exception in a UI handler is logged and the game goes on.
                try
                {
                    if (words[0] == "click")
                        Click(rest);
                    else if (words[0] == "drag")
                        Drag(rest);
                    else
                        TypeText(rest);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            else if (words[0] == "touch" || words[0] == "move" || words[0] == "release" || words[0] == "swipe")
                Finger(words[0], Array.ConvertAll(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries), w => float.Parse(w, System.Globalization.CultureInfo.InvariantCulture)));
            else if (words[0] == "screen")
                PrintScreen();
            else
                Console.WriteLine("commands: frames N, key KEYCODE, click NAME, type NAME TEXT, drag NAME TARGET, touch X Y, move X Y [FRAMES], release, swipe X1 Y1 X2 Y2 FRAMES, screen, quit");
        }
        Application.Quit();
    }

    static void Frames(int n)
    {
        for (int i = n; i > 0 && !EngineHost.QuitRequested; i--)
        {
            var clock = System.Diagnostics.Stopwatch.StartNew();
            EngineHost.RunFrame();
            if (fingerDown && clock.ElapsedMilliseconds < 33)
                Thread.Sleep(33 - (int)clock.ElapsedMilliseconds);
        }
    }

    static void Finger(string command, float[] n)
    {
        if (command == "touch" || command == "swipe")
        {
            EngineHost.Touch(new Vector2(n[0], n[1]));
            fingerDown = true;
            Frames(1);
        }
        if (command == "move" || command == "swipe")
        {
            int at = command == "move" ? 0 : 2, frames = n.Length > at + 2 ? (int)n[at + 2] : 1;
            Vector2 from = Input.mousePosition, to = new Vector2(n[at], n[at + 1]);
            for (int i = 1; i <= frames; i++)
            {
                EngineHost.MoveTouch(Vector2.Lerp(from, to, (float)i / frames));
                Frames(1);
            }
        }
        if (command == "release" || command == "swipe")
        {
            EngineHost.ReleaseTouch();
            fingerDown = false;
            Frames(1);
        }
    }

    static void Click(string name)
    {
        Selectable control = Find<Selectable>(name, s => s is Button || s is Toggle);
        if (control != null && !control.interactable)
            Console.WriteLine(name + " is not interactable");
        else if (control is Button button)
            button.onClick.Invoke();
        else if (control is Toggle toggle)
            toggle.isOn = !toggle.isOn;
    }

    /// <summary>
    /// As the event system does for a finger pressed on name, moved and lifted over target: the
    /// drag goes to the first object up from name that takes drags (begin, one move, end), the drop
    /// to the first object up from target that takes drops; the pointer is on each object's position.
    /// </summary>
    static void Drag(string args)
    {
        string[] names = args.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Transform from = Find<Transform>(names[0]), to = names.Length > 1 ? Find<Transform>(names[1]) : null;
        if (from == null || to == null)
            return;
        GameObject dragged = Handler<IDragHandler>(from);
        var data = new PointerEventData(EventSystem.current) { position = from.position, pointerCurrentRaycast = new RaycastResult { gameObject = from.gameObject } };
        foreach (IBeginDragHandler h in Handlers<IBeginDragHandler>(dragged))
            h.OnBeginDrag(data);
        data.position = to.position;
        data.pointerCurrentRaycast = new RaycastResult { gameObject = to.gameObject };
        foreach (IDragHandler h in Handlers<IDragHandler>(dragged))
            h.OnDrag(data);
        foreach (IDropHandler h in Handlers<IDropHandler>(Handler<IDropHandler>(to)))
            h.OnDrop(data);
        foreach (IEndDragHandler h in Handlers<IEndDragHandler>(dragged))
            h.OnEndDrag(data);
    }

    static GameObject Handler<T>(Transform t)
    {
        for (; t != null; t = t.parent)
            if (Handlers<T>(t.gameObject).Length > 0)
                return t.gameObject;
        return null;
    }

    static T[] Handlers<T>(GameObject go)
    {
        return go == null ? new T[0] : Array.ConvertAll(Array.FindAll(go.GetComponents<Component>(), c => c is T && (!(c is Behaviour b) || b.isActiveAndEnabled)), c => (T)(object)c);
    }

    static void TypeText(string args)
    {
        string[] words = args.Split(' ', 2);
        string text = words.Length > 1 ? words[1] : "";
        Selectable field = Find<Selectable>(words[0], s => s is InputField || s is TMP_InputField || s is Slider);
        if (field is Slider slider)
            slider.value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        else if (field is InputField input)
        {
            input.text = text;
            input.onEndEdit.Invoke(text);
        }
        else if (field is TMP_InputField tmpInput)
            tmpInput.text = text;
    }

    /// <summary>
    /// The active T whose GameObject is named name or whose path ends with it; of several, the last
    /// in the hierarchy, which is the one on top, or the N-th with name#N.
    /// </summary>
    static T Find<T>(string name, Func<T, bool> match = null) where T : Component
    {
        T found = null;
        int hash = name.LastIndexOf('#'), nth = hash > 0 ? int.Parse(name.Substring(hash + 1)) : 0, seen = nth;
        if (hash > 0)
            name = name.Substring(0, hash);
        foreach (GameObject go in EngineHost.AllObjects)
        {
            T c = go.GetComponent<T>();
            string path = PathOf(go.transform);
            if (c != null && go.activeInHierarchy && (match == null || match(c))
                && (go.name == name || path == name || path.EndsWith("/" + name)) && (nth == 0 || --seen == 0))
                found = c;
        }
        if (found == null)
            Console.WriteLine("no active " + typeof(T).Name + " named " + name);
        return found;
    }

    /// <summary>
    /// Each active GUI's tree, then every other active object that shows a text or a button.
    /// </summary>
    static void PrintScreen()
    {
        if (LordUIManager.IsAvailable())
            foreach (LordUI gui in LordUIManager.Instance.GetActiveGUIs().Values)
                if (gui != null)
                    PrintTree(gui.transform, 0);
        if (GUIUtility.systemCopyBuffer.Length > 0)
            Console.WriteLine("clipboard: " + GUIUtility.systemCopyBuffer);
        foreach (GameObject go in EngineHost.AllObjects)
        {
            string shown = Describe(go);
            if (go.activeInHierarchy && shown.Length > 0 && go.transform.root.GetComponent<LordUIManager>() == null)
                Console.WriteLine(PathOf(go.transform) + shown);
        }
    }

    static void PrintTree(Transform t, int depth)
    {
        if (!t.gameObject.activeSelf)
            return;
        Console.WriteLine(new string(' ', 2 * depth) + t.name + Describe(t.gameObject));
        for (int i = 0; i < t.childCount; i++)
            PrintTree(t.GetChild(i), depth + 1);
    }

    static string Describe(GameObject go)
    {
        string s = "";
        foreach (TMP_Text text in go.GetComponents<TMP_Text>())
            s += " \"" + text.text + "\"";
        foreach (Text text in go.GetComponents<Text>())
            s += " \"" + text.text + "\"";
        foreach (InputField input in go.GetComponents<InputField>())
            s += " [input \"" + input.text + "\"]";
        foreach (TMP_InputField input in go.GetComponents<TMP_InputField>())
            s += " [input \"" + input.text + "\"]";
        foreach (Button button in go.GetComponents<Button>())
            s += button.interactable ? " [button]" : " [button, not interactable]";
        foreach (Toggle toggle in go.GetComponents<Toggle>())
            s += toggle.isOn ? " [toggle, on]" : " [toggle, off]";
        return s;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
