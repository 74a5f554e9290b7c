// The host's part of the engine: it starts a scene, feeds the input device one line at a time and
// reads back what the screen shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    // Starts a scene as the engine starts the player: the game's statics begin anew, the scene is
    // built, and its first frame runs.
    public static void Start(string scene)
    {
        EngineHost.Reset();
        InputDevice.mousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
        ReloadStatics(typeof(GameManager).Assembly);
        SceneManager.RegisterScene("GameManager", () => GameScene.Build(scene != "editor"));
        SceneManager.RegisterScene("Editor", EditorScene.Build);
        SceneManager.Load(scene == "editor" ? "Editor" : "GameManager");
        EngineHost.Frame();
    }

    static Dictionary<FieldInfo, object> initialStatics;

    // The game's static fields go back to the values they had before the first run.
    static void ReloadStatics(Assembly assembly)
    {
        if (initialStatics == null)
        {
            initialStatics = new Dictionary<FieldInfo, object>();
            foreach (Type type in assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
            {
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly) initialStatics[f] = f.GetValue(null);
            }
        }
        foreach (KeyValuePair<FieldInfo, object> pair in initialStatics)
            pair.Key.SetValue(null, pair.Value is Array array ? array.Clone() : pair.Value);
    }

    public static void Frames(int n)
    {
        for (int i = 0; i < n && !EngineHost.quitRequested; i++) EngineHost.Frame();
    }

    // One input line: held for one frame and released on the next (see the README).
    public static void Input(string line)
    {
        string[] w = line.Trim().Split(' ');
        switch (w[0])
        {
            case "": return;
            case "wait": Frames(int.Parse(w[1])); return;
            default: Press(line.Trim()); break;
        }
        // The next frame shows what the input changed.
        Frames(1);
    }

    static void Press(string line)
    {
        string[] w = line.Split(' ');
        string rest = line.Length > w[0].Length ? line.Substring(w[0].Length + 1) : string.Empty;
        switch (w[0])
        {
            case "axis": InputDevice.axes[string.Join(" ", w, 1, w.Length - 2)] = Num(w[w.Length - 1]); Frames(1); return;
            case "mouse": InputDevice.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0); Frames(1); return;
            case "hold": Hold(rest, true); Frames(1); return;
            case "release": Hold(rest, false); Frames(1); return;
            case "down":
            case "up":
                InputDevice.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0);
                InputDevice.mouseButtons[w.Length > 3 ? int.Parse(w[3]) : 0] = w[0] == "down";
                Frames(1);
                return;
            case "click": Press("down " + rest); Press("up " + rest); return;
            case "key":
                foreach (string k in rest.Split('+')) InputDevice.keys.Add(k);
                Frames(1);
                foreach (string k in rest.Split('+')) InputDevice.keys.Remove(k);
                Frames(1);
                return;
            case "ui": Deliver(() => CallHandler(w[1], w.Skip(2).ToArray())); return;
            case "uiclick": Deliver(() => ClickButton(rest)); return;
            case "type":
                InputField field = Visible<InputField>().FirstOrDefault();
                if (field != null) field.text = rest; else Console.Error.WriteLine("No input field for " + rest);
                Frames(1);
                return;
            case "touch":
                // A touch that ends on this frame, with the mouse at the same point.
                InputDevice.mousePosition = new Vector3(Num(w[1]), Num(w[2]), 0);
                InputDevice.touchSupported = true;
                InputDevice.touches.Add(new Touch { position = InputDevice.mousePosition, phase = TouchPhase.Ended });
                Frames(1);
                InputDevice.touches.Clear();
                InputDevice.touchSupported = false;
                return;
            case "pointer": if (EventSystem.current != null) EventSystem.current.pointerOverGameObject = w[1] == "over"; Frames(1); return;
            default:
                InputDevice.buttons.Add(line);
                Frames(1);
                InputDevice.buttons.Remove(line);
                Frames(1);
                return;
        }
    }

    // A UI click reaches the scene through its event system, or at once where there is none.
    static void Deliver(Action click)
    {
        if (EventSystem.current != null && EventSystem.current.gameObject.activeInHierarchy) EventSystem.current.clicks.Enqueue(click);
        else click();
        Frames(1);
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    // "hold" keeps a key (by its name, like "left shift") or a button down until "release".
    static void Hold(string name, bool down)
    {
        HashSet<string> set = name.Length > 1 && char.IsUpper(name[0]) ? InputDevice.buttons : InputDevice.keys;
        if (down) set.Add(name); else set.Remove(name);
    }

    // What a UI button does: the public handler of that name on the scene's components, those of
    // active objects first. The words fill its parameters in order, the last one taking the rest.
    static void CallHandler(string method, string[] words)
    {
        foreach (GameObject go in EngineHost.AllObjects().OrderBy(o => o.activeInHierarchy ? 0 : 1))
            foreach (MonoBehaviour mb in go.GetComponentsInChildren<MonoBehaviour>(false).Where(c => c.gameObject == go))
            {
                MethodInfo m = mb.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (m == null) continue;
                ParameterInfo[] ps = m.GetParameters();
                object[] args = new object[ps.Length];
                try
                {
                    for (int i = 0; i < ps.Length; i++)
                        args[i] = Convert.ChangeType(i < ps.Length - 1 ? words[i] : string.Join(" ", words.Skip(i)), ps[i].ParameterType, CultureInfo.InvariantCulture);
                }
                catch (Exception e) when (e is FormatException || e is InvalidCastException || e is IndexOutOfRangeException)
                {
                    Console.Error.WriteLine("Wrong arguments for " + method + ": " + string.Join(" ", words));
                    return;
                }
                object result;
                try { result = m.Invoke(m.IsStatic ? null : mb, args); }
                catch (TargetInvocationException e) { Debug.LogError(e.InnerException); return; }
                if (result is System.Collections.IEnumerator routine) mb.StartCoroutine(routine);
                return;
            }
        Console.Error.WriteLine("No handler " + method);
    }

    static void ClickButton(string label)
    {
        foreach (Button b in Visible<Button>())
        {
            Text t = b.gameObject.GetComponentInChildren<Text>();
            if (b.gameObject.name == label || (t != null && t.text == label)) { b.onClick.Invoke(); return; }
        }
        Console.Error.WriteLine("No button " + label);
    }

    static IEnumerable<T> Visible<T>() where T : Behaviour
    {
        return EngineHost.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<T>()).Where(c => c != null && c.enabled);
    }

    // Every visible text, one a line, as "object: text"; menu items say their state.
    public static List<string> Screen()
    {
        Dictionary<GUIText, MenuItemState> states = new Dictionary<GUIText, MenuItemState>();
        foreach (GUIMenuControl menu in EngineHost.AllObjects().Select(go => go.GetComponent<GUIMenuControl>()).Where(m => m != null))
            foreach (MenuItem item in menu.menuItems)
                if (item.text != null) states[item.text] = item.state;
        List<string> lines = new List<string>();
        foreach (GameObject go in EngineHost.AllObjects().Where(o => o.activeInHierarchy))
        {
            string text = null;
            GUIText g = go.GetComponent<GUIText>();
            if (g != null && g.enabled) text = g.text;
            else if (go.GetComponent<Text>() is Text t && t.enabled) text = t.text;
            else if (go.GetComponent<InputField>() is InputField f && f.enabled) text = "[" + f.text + "]";
            if (string.IsNullOrEmpty(text)) continue;
            string line = go.name + ": " + text.Replace("\n", " / ");
            if (g != null && states.TryGetValue(g, out MenuItemState s) && s != MenuItemState.Default) line += "  <" + s.ToString().ToLowerInvariant() + ">";
            lines.Add(line);
        }
        return lines;
    }
}
