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
    /// <summary>
    /// Each frame the host runs advances time by a thirtieth of a second. Wait(1) therefore runs
    /// about thirty frames; the float sum decides whether one more is added.
    /// </summary>
    public const float Step = 1f / 30f;
    /// <summary>
    /// Set by the game's quitting callback or by the quit command. Program stops reading input once
    /// it is true, and Wait stops early.
    /// </summary>
    public bool Quit { get; private set; }

    public Host(string dataPath)
    {
        Engine.Reset();
        // The data path is set and its directory created before the scene opens, so code that
        // reads or writes saves during startup already finds the folder.
        Application.persistentDataPath = dataPath;
        System.IO.Directory.CreateDirectory(dataPath);
        Application.quitting = () => Quit = true;
        // The builder is set before MainScene opens, so that opening the scene can go through
        // Scenes.Build.
        Engine.SceneBuilder = Scenes.Build;
        UnityEngine.SceneManagement.SceneManager.Open("MainScene");
        // One frame runs at once, so the first command meets a scene that has already had a frame.
        Engine.Tick(Step);
    }

    public void Wait(float seconds)
    {
        // Runs whole frames of Step until the time is used up or the game quits. A zero or
        // negative time runs none.
        for (float t = 0f; t < seconds && !Quit; t += Step) Engine.Tick(Step);
    }

    static GameObject Popup()
    {
        GameObject popup = GameManager.Instance.AssetsLoader.CurrentPopUp();
        // Comparing with null here uses UnityEngine.Object's equality, under which a destroyed
        // object also counts as null; returning a plain null lets the ?? in Front fall through to
        // the interface.
        return popup != null ? popup : null;
    }

    static GameObject Interface()
    {
        // As in Popup, a missing or destroyed interface comes back as a plain null.
        GameObject screen = GameManager.Instance.AssetsLoader.GetCurrentInterface();
        return screen != null ? screen : null;
    }

    /// <summary>The screen in front: the open popup, else the interface.</summary>
    public static GameObject Front()
    {
        return Popup() ?? Interface();
    }

    /// <summary>The control NAME (in any case) on the screen in front, or its Nth shown one ("NAME N") in the order `screen`
    /// lists them; a placeholder screen is given a blank one it lacks.</summary>
    static T Control<T>(string name) where T : Component
    {
        // The lookup is always relative to Front, so a control under the interface can't be
        // reached while a popup is open.
        GameObject front = Front();
        if (front == null) throw new InvalidOperationException("no screen in front");
        // "OkButton 2" splits into the name OkButton and nth 2. Without a number nth is 1; a
        // number that isn't an integer throws a FormatException, which Run reports.
        string[] words = name.Split(' ');
        int nth = words.Length > 1 ? int.Parse(words[1]) : 1;
        name = words[0];
        // A name with a slash is a path under the front screen and finds at most one object. A
        // plain name matches every descendant with that name, ignoring case and including inactive
        // ones, so a hidden control can be told apart from a missing one.
        Transform[] all = name.Contains("/") ? new[] { front.transform.Find(name) }.Where(t => t != null).ToArray()
            : front.GetComponentsInChildren<Transform>(true).Where(t => string.Equals(t.name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
        Transform[] shown = all.Where(t => t.gameObject.activeInHierarchy).ToArray();
        // The control exists, but none of its matches is active in the hierarchy.
        if (all.Length > 0 && shown.Length == 0) throw new InvalidOperationException(name + " is not shown");
        // For example, two shown and "OkButton 3" asked gives "only 2 OkButton shown".
        if (shown.Length > 0 && shown.Length < nth) throw new InvalidOperationException("only " + shown.Length + " " + name + " shown");
        Transform found = shown.Length > 0 ? shown[nth - 1] : null;
        // found is null only when nothing with that name exists under the screen at all.
        if (found == null)
        {
            // Only a placeholder screen gets a blank control, and only for a first match. In any
            // other case the command reports an error.
            if (!Engine.IsPlaceholder(front) || nth > 1) throw new InvalidOperationException(name + " is not on " + front.name);
            found = new GameObject(name).transform;
            Engine.MakePlaceholder(found.gameObject);
            // Parenting with worldPositionStays false keeps the new object's local values as
            // created.
            found.SetParent(front.transform, false);
            Debug.Log("host: a blank " + name + " placed on " + front.name);
        }
        T control = found.GetComponents<T>().FirstOrDefault();
        // A placeholder that lacks the control gets one added. A request for Selectable gets a
        // MyButton.
        if (control == null && Engine.IsPlaceholder(found.gameObject))
            control = typeof(T) == typeof(Selectable) ? (T)(Component)found.gameObject.AddComponent<MyButton>() : found.gameObject.AddComponent<T>();
        if (control == null) throw new InvalidOperationException(name + " has no " + typeof(T).Name);
        return control;
    }

    /// <summary>
    /// down and up are the two halves of a click. "click" sends both plus a pointer click, while
    /// "down" or "up" alone sends only its half, so a down followed later by an up never sends a
    /// click. A control that isn't interactable gets nothing but a log line. Each handler runs
    /// through Execute, so one that throws doesn't stop the rest.
    /// </summary>
    static void Press(string name, bool down, bool up)
    {
        Selectable button = Control<Selectable>(name);
        if (!button.IsInteractable()) { Debug.Log(name + " is not interactable"); return; }
        PointerEventData data = new PointerEventData();
        if (down) foreach (IPointerDownHandler h in button.GetComponents<IPointerDownHandler>()) Execute(() => h.OnPointerDown(data));
        if (up) foreach (IPointerUpHandler h in button.GetComponents<IPointerUpHandler>()) Execute(() => h.OnPointerUp(data));
        if (down && up) foreach (IPointerClickHandler h in button.GetComponents<IPointerClickHandler>()) Execute(() => h.OnPointerClick(data));
    }

    /// <summary>
    /// Maps each finger id to the control it went down on, so that later moves drag that control
    /// and the lift reaches it. The entry is removed on the lift.
    /// </summary>
    static readonly System.Collections.Generic.Dictionary<int, GameObject> touched = new System.Collections.Generic.Dictionary<int, GameObject>();

    /// <summary>Finger ID goes down at X Y (on the control NAME, which it holds until it lifts), moves there (dragging
    /// what it holds), or lifts (`up`).</summary>
    static void Touch(int finger, string[] args)
    {
        // args are the finger id, then X and Y or the word up, then an optional control name.
        // "touch 0 120 300 Joystick" goes down on Joystick, "touch 0 140 310" drags it, and "touch
        // 0 up" lifts it.
        PointerEventData data = new PointerEventData { pointerId = finger };
        // With a name, the control is looked up. Without one, the finger's held control is used;
        // if it holds none, only the Input touch is updated.
        GameObject control = args.Length > 3 ? Control<Selectable>(args[3]).gameObject : touched.TryGetValue(finger, out GameObject held) ? held : null;
        if (args[1] != "up")
        {
            data.position = new Vector2(F(args[1]), F(args[2]));
            // Input reports the touch at this position as well as the events carrying it.
            Input.SetTouch(finger, data.position);
        }
        // A name marks a new press: the finger now holds this control, replacing whatever it held
        // before.
        if (args.Length > 3)
        {
            touched[finger] = control;
            foreach (IPointerDownHandler h in control.GetComponents<IPointerDownHandler>()) Execute(() => h.OnPointerDown(data));
        }
        else if (control != null)
        {
            // Moves drag only the held control. On the lift, its pointer-up handlers run with no
            // position set on the event data.
            if (args[1] != "up") foreach (IDragHandler h in control.GetComponents<IDragHandler>()) Execute(() => h.OnDrag(data));
            else foreach (IPointerUpHandler h in control.GetComponents<IPointerUpHandler>()) Execute(() => h.OnPointerUp(data));
        }
        if (args[1] == "up")
        {
            // The finger is released only after its up handlers have run, so the Input touch ends
            // last.
            touched.Remove(finger);
            Input.EndTouch(finger);
        }
    }

    /// <summary>Runs a pointer handler as Unity's event system does: an exception is logged and the game goes on.</summary>
    static void Execute(Action handler)
    {
        // Every exception is caught and logged, so a failing handler ends neither the command nor
        // the run.
        try { handler(); }
        catch (Exception e) { Debug.LogException(e); }
    }

    /// <summary>The interface and popup in front with every text under them.</summary>
    public static string Screen()
    {
        StringBuilder text = new StringBuilder();
        // The interface comes first, then the popup over it. A missing one is skipped.
        foreach (GameObject screen in new[] { Interface(), Popup() })
        {
            if (screen == null) continue;
            CanvasGroup group = screen.GetComponent<CanvasGroup>();
            // A screen whose CanvasGroup is missing or not interactable is marked "(not
            // interactable)", such as an interface disabled while its popup is open.
            text.AppendLine((screen == Popup() ? "popup: " : "interface: ") + screen.name + (group != null && group.interactable ? "" : " (not interactable)"));
            // Without the inactive flag, GetComponentsInChildren lists only active texts. Legacy
            // Text lines come before TextMeshPro ones, each with its path from the screen.
            foreach (Text t in screen.GetComponentsInChildren<Text>())
                text.AppendLine("  " + Path(t.transform, screen.transform) + ": " + t.text);
            foreach (TMPro.TMP_Text t in screen.GetComponentsInChildren<TMPro.TMP_Text>())
                text.AppendLine("  " + Path(t.transform, screen.transform) + ": " + t.text);
        }
        // World adds the flight details after the texts. Outside a flight it adds nothing.
        World(text);
        return text.ToString();
    }

    /// <summary>In flight, what a player sees and hears beyond the texts: the camera that renders, the plane, where the
    /// navigation leads (the line on the ground, else the radar), the nearest runway, the sky and the sounds playing.
    /// Angles are from the plane's nose, positive to the right.</summary>
    static void World(StringBuilder text)
    {
        PlaneEngine engine = UnityEngine.Object.FindObjectOfType<PlaneEngine>();
        if (engine == null) return;
        Transform plane = engine.transform;
        // Only cameras whose Camera component is enabled are listed.
        foreach (GenericCameraScript view in UnityEngine.Object.FindObjectsOfType<GenericCameraScript>().Where(c => c.myCamera != null && c.myCamera.enabled))
        {
            Vector3 away = view.myCamera.transform.position - plane.position;
            // A camera within 0.05 m of the plane counts as in it. Otherwise its elevation is
            // asin(y / distance): a camera 5 m behind and 5 m above is 7.07 m away, at 180°, 45°
            // up.
            text.AppendLine("  camera: " + view.name + (away.magnitude < 0.05f ? " in the plane" : ", " + N(away.magnitude) + " m from the plane at " + Bearing(plane, away) + ", " + N((float)Math.Asin(away.y / away.magnitude) * Mathf.Rad2Deg) + "° up") + ", field of view " + N(view.myCamera.fieldOfView) + "°");
        }
        // Heading is brought into 0 to 360. Pitch and roll negate DeltaAngle, so an x angle of 350
        // reads as a pitch of 10.
        text.AppendLine("  plane: heading " + N((plane.eulerAngles.y + 360f) % 360f) + "°, pitch " + N(-Mathf.DeltaAngle(0f, plane.eulerAngles.x)) + "°, roll " + N(-Mathf.DeltaAngle(0f, plane.eulerAngles.z)) + "°");
        LineRenderer line = GameObject.Find("LineRendererGuidance(Clone)")?.GetComponent<LineRenderer>();
        RadarManager radar = UnityEngine.Object.FindObjectOfType<RadarManager>();
        // The route lists the line's points from the second one on, each with its distance and
        // bearing from the plane.
        if (line != null && line.positionCount > 1)
            text.AppendLine("  route: " + string.Join(", then ", Enumerable.Range(1, line.positionCount - 1).Select(i => Place(plane, line.GetPosition(i)))));
        else if (radar != null && radar.GetDistanceToDestination() != "-")
            text.AppendLine("  radar: " + radar.GetDistanceToDestination() + " at " + N(radar.GetAngleToDestination()) + "°");
        // The nearest runway clone is chosen by straight-line distance to the plane.
        Transform runway = UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name.StartsWith("Runway(Clone)")).OrderBy(t => Vector3.Distance(t.position, plane.position)).FirstOrDefault();
        // The runway's axis is given as the bearing of its right vector.
        if (runway != null)
            text.AppendLine("  " + runway.name.Replace("(Clone)", "") + ": " + Place(plane, runway.position) + ", " + N(plane.position.y - runway.position.y) + " m above it, its axis at " + Bearing(plane, runway.right));
        WeatherManager weather = UnityEngine.Object.FindObjectOfType<WeatherManager>();
        if (weather != null && weather.GetDirectionalLight() != null)
        {
            WeatherProperties sky = weather.GetWeatherProperties();
            // The light shines along its forward vector, so a forward y of -0.5 gives a sun 30°
            // up. The destination's weather is added only when weatherOnAirport is set.
            text.AppendLine("  sky: sun " + N((float)Math.Asin(-weather.GetDirectionalLight().transform.forward.y) * Mathf.Rad2Deg) + "° up, weather " + sky.weatherType + " " + sky.weatherLevel + (sky.weatherOnAirport ? ", at the destination " + sky.weatherAirportType + " " + sky.weatherAirportLevel : ""));
        }
        // Each playing source is listed by its clip name, or by its object's name when the clip
        // name is empty, with its volume.
        text.AppendLine("  sounds: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => (a.clip.name != "" ? a.clip.name : a.name) + " " + N(a.volume))));
    }

    /// <summary>A point's distance and bearing from the plane.</summary>
    static string Place(Transform plane, Vector3 point)
    {
        // Distance is measured on the ground with heights dropped, so a point straight above the
        // plane is 0 m away.
        return N(Vector3.Distance(new Vector3(point.x, 0f, point.z), new Vector3(plane.position.x, 0f, plane.position.z))) + " m at " + Bearing(plane, point - plane.position);
    }

    /// <summary>The angle of a direction on the ground from the plane's nose, positive to the right.</summary>
    static string Bearing(Transform plane, Vector3 direction)
    {
        // Both vectors are flattened onto the ground, and the angle is signed around up. With the
        // nose along +z, a direction along +x is 90°, to the right.
        return N(Vector3.SignedAngle(new Vector3(plane.forward.x, 0f, plane.forward.z), new Vector3(direction.x, 0f, direction.z), Vector3.up)) + "°";
    }

    /// <summary>
    /// At most two decimals, in invariant culture: 3.14159 gives "3.14" and 2.5 gives "2.5".
    /// </summary>
    static string N(float value) { return value.ToString("0.##", CultureInfo.InvariantCulture); }

    /// <summary>Carries out one command line; returns what it prints.</summary>
    public string Run(string line)
    {
        // Splits the line into the command word and the rest, for example "slide Volume 0.5" into
        // slide and "Volume 0.5".
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and # comments print nothing and run no frame.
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
                // "key Space down" presses the KeyCode named Space, and any other second word
                // releases it. An unknown key name throws an ArgumentException, which is reported
                // below.
                case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), args[1] == "down"); break;
                case "tilt": Input.acceleration = new Vector3(F(args[0]), F(args[1]), F(args[2])); break;
                // The whole args array is passed on, with the finger id in args[0].
                case "touch": Touch(int.Parse(args[0]), args); break;
                case "type":
                    if (TouchScreenKeyboard.current == null) Debug.Log("no keyboard is open");
                    else TouchScreenKeyboard.current.Type(arg);
                    break;
                case "slide": Control<Slider>(args[0]).value = float.Parse(args[1], CultureInfo.InvariantCulture); break;
                case "pick":
                    // The three values go straight into a Color as red, green and blue.
                    Control<uCPf.ColorPicker>("colorPicker").color = new Color(F(args[0]), F(args[1]), F(args[2]));
                    break;
                // wait and quit return before the frame at the end; wait has already run its own
                // frames.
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
        // Every other command, failed ones included, is followed by one frame so its effects show
        // before the next line.
        Engine.Tick(Step);
        return output;
    }

    static string Path(Transform t, Transform root)
    {
        // Builds a text's path from the screen, such as Panel/Title. A text directly under the
        // screen gives just its name.
        return t.parent == root || t.parent == null ? t.name : Path(t.parent, root) + "/" + t.name;
    }

    /// <summary>
    /// Uses invariant culture, so "0.5" parses with a dot whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
