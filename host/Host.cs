// Plays Unity's part for a run of the game: starts MainScene, runs frames at a fixed step and carries out typed commands
// on the screen in front (the open popup, else the interface).
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Host
{
    public const float Step = 1f / 30f;
    public bool Quit { get; private set; }

    public Host(string dataPath)
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        System.IO.Directory.CreateDirectory(dataPath);
        Application.quitting = () => Quit = true;
        Engine.SceneBuilder = Scenes.Build;
        UnityEngine.SceneManagement.SceneManager.Open("MainScene");
        Engine.Tick(Step);
    }

    public void Wait(float seconds)
    {
        for (float t = 0f; t < seconds && !Quit; t += Step) Engine.Tick(Step);
    }

    static GameObject Popup()
    {
        GameObject popup = GameManager.Instance.AssetsLoader.CurrentPopUp();
        return popup != null ? popup : null;
    }

    static GameObject Interface()
    {
        GameObject screen = GameManager.Instance.AssetsLoader.GetCurrentInterface();
        return screen != null ? screen : null;
    }

    /// <summary>The screen in front: the open popup, else the interface.</summary>
    public static GameObject Front()
    {
        return Popup() ?? Interface();
    }

    /// <summary>The control NAME on the screen in front; a placeholder screen is given a blank one it lacks.</summary>
    static T Control<T>(string name) where T : Component
    {
        GameObject front = Front();
        if (front == null) throw new InvalidOperationException("no screen in front");
        Transform found = name.Contains("/") ? front.transform.Find(name) : front.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == name);
        if (found != null && !found.gameObject.activeInHierarchy) throw new InvalidOperationException(name + " is not shown");
        if (found == null)
        {
            if (!Engine.IsPlaceholder(front)) throw new InvalidOperationException(name + " is not on " + front.name);
            found = new GameObject(name).transform;
            Engine.MakePlaceholder(found.gameObject);
            found.SetParent(front.transform, false);
        }
        T control = found.GetComponents<T>().FirstOrDefault();
        if (control == null && Engine.IsPlaceholder(found.gameObject))
            control = typeof(T) == typeof(Selectable) ? (T)(Component)found.gameObject.AddComponent<MyButton>() : found.gameObject.AddComponent<T>();
        if (control == null) throw new InvalidOperationException(name + " has no " + typeof(T).Name);
        return control;
    }

    static void Press(string name, bool down, bool up)
    {
        Selectable button = Control<Selectable>(name);
        if (!button.IsInteractable()) { Debug.Log(name + " is not interactable"); return; }
        PointerEventData data = new PointerEventData();
        if (down) foreach (IPointerDownHandler h in button.GetComponents<IPointerDownHandler>()) Execute(() => h.OnPointerDown(data));
        if (up) foreach (IPointerUpHandler h in button.GetComponents<IPointerUpHandler>()) Execute(() => h.OnPointerUp(data));
        if (down && up) foreach (IPointerClickHandler h in button.GetComponents<IPointerClickHandler>()) Execute(() => h.OnPointerClick(data));
    }

    static readonly System.Collections.Generic.Dictionary<int, GameObject> touched = new System.Collections.Generic.Dictionary<int, GameObject>();

    /// <summary>Finger ID goes down at X Y (on the control NAME, which it holds until it lifts), moves there (dragging
    /// what it holds), or lifts (`up`).</summary>
    static void Touch(int finger, string[] args)
    {
        PointerEventData data = new PointerEventData { pointerId = finger };
        GameObject control = args.Length > 3 ? Control<Selectable>(args[3]).gameObject : touched.TryGetValue(finger, out GameObject held) ? held : null;
        if (args[1] != "up")
        {
            data.position = new Vector2(F(args[1]), F(args[2]));
            Input.SetTouch(finger, data.position);
        }
        if (args.Length > 3)
        {
            touched[finger] = control;
            foreach (IPointerDownHandler h in control.GetComponents<IPointerDownHandler>()) Execute(() => h.OnPointerDown(data));
        }
        else if (control != null)
        {
            if (args[1] != "up") foreach (IDragHandler h in control.GetComponents<IDragHandler>()) Execute(() => h.OnDrag(data));
            else foreach (IPointerUpHandler h in control.GetComponents<IPointerUpHandler>()) Execute(() => h.OnPointerUp(data));
        }
        if (args[1] == "up")
        {
            touched.Remove(finger);
            Input.EndTouch(finger);
        }
    }

    /// <summary>Runs a pointer handler as Unity's event system does: an exception is logged and the game goes on.</summary>
    static void Execute(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>The interface and popup in front with every text under them.</summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        foreach (GameObject screen in new[] { Interface(), Popup() })
        {
            if (screen == null) continue;
            CanvasGroup group = screen.GetComponent<CanvasGroup>();
            text.AppendLine((screen == Popup() ? "popup: " : "interface: ") + screen.name + (group != null && group.interactable ? "" : " (not interactable)"));
            foreach (Text t in screen.GetComponentsInChildren<Text>())
                text.AppendLine("  " + Path(t.transform, screen.transform) + ": " + t.text);
            foreach (TMPro.TMP_Text t in screen.GetComponentsInChildren<TMPro.TMP_Text>())
                text.AppendLine("  " + Path(t.transform, screen.transform) + ": " + t.text);
        }
        return text.ToString();
    }

    /// <summary>Carries out one command line; returns what it prints.</summary>
    public string Run(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return "";
        string arg = words.Length > 1 ? words[1].Trim() : "";
        string[] args = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string output = "";
        try
        {
            switch (words[0])
            {
                case "click": Press(arg, true, true); break;
                case "down": Press(arg, true, false); break;
                case "up": Press(arg, false, true); break;
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), args[1] == "down"); break;
                case "tilt": Input.acceleration = new Vector3(F(args[0]), F(args[1]), F(args[2])); break;
                case "touch": Touch(int.Parse(args[0]), args); break;
                case "type":
                    if (TouchScreenKeyboard.current == null) Debug.Log("no keyboard is open");
                    else TouchScreenKeyboard.current.Type(arg);
                    break;
                case "slide": Control<Slider>(args[0]).value = float.Parse(args[1], CultureInfo.InvariantCulture); break;
                case "pick":
                    Control<uCPf.ColorPicker>("colorPicker").color = new Color(F(args[0]), F(args[1]), F(args[2]));
                    break;
                case "wait": Wait(F(arg)); return "";
                case "screen": output = Screen(); break;
                case "quit": Quit = true; return "";
                default: output = "unknown command: " + words[0] + "\n"; break;
            }
        }
        catch (Exception e) when (e is InvalidOperationException || e is ArgumentException || e is IndexOutOfRangeException || e is FormatException)
        {
            output = "cannot " + line.Trim() + ": " + e.Message + "\n";
        }
        Engine.Tick(Step);
        return output;
    }

    static string Path(Transform t, Transform root)
    {
        return t.parent == root || t.parent == null ? t.name : Path(t.parent, root) + "/" + t.name;
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
