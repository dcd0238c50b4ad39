using System;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The phone: registers the scenes, loads StarterScene and runs frames as standard input asks, one
/// command a line, until quit or the end of input:
/// frames N | key KEYCODE | click NAME | type NAME TEXT (an input field's text or a slider's value) | screen | quit. The scene opened first is
/// the one named on the command line (e.g. PlayerEditor, TeamEditor), as the editor opens a scene, else StarterScene.
/// NAME is a GameObject's name or the end of its path (e.g. MainMenu/playButton); NAME#N picks the
/// N-th of several in the hierarchy (e.g. eventsItemPrefab/playButton#1 in a list).
/// </summary>
public static class Program
{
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
                for (int i = int.Parse(rest); i > 0 && !EngineHost.QuitRequested; i--)
                {
                    EngineHost.RunFrame();
                    Thread.Sleep(1);    // lets the server's answers arrive between frames
                }
            else if (words[0] == "key")
                EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
            else if (words[0] == "click" || words[0] == "type")
            {
                // As the engine's event system does, an exception in a UI handler is logged and the game goes on.
                try
                {
                    if (words[0] == "click")
                        Click(rest);
                    else
                        TypeText(rest);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            else if (words[0] == "screen")
                PrintScreen();
            else
                Console.WriteLine("commands: frames N, key KEYCODE, click NAME, type NAME TEXT, screen, quit");
        }
        Application.Quit();
    }

    static void Click(string name)
    {
        Button button = Find<Button>(name);
        if (button != null && !button.interactable)
            Console.WriteLine(name + " is not interactable");
        else if (button != null)
            button.onClick.Invoke();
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
        return s;
    }

    static string PathOf(Transform t)
    {
        return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
    }
}
