// The user's input as typed lines, one action a line (see README, "Typed lines"). Each action runs the
// frames it takes; exceptions the player loop caught, or a clicked handler threw, are printed after the line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Turns typed lines into touches, handler calls, slider moves, key releases and frame runs on
/// EngineHost, and writes each echoed line, its errors and the scene report to one writer.
/// </summary>
public class Commands
{
    static readonly CultureInfo inv = CultureInfo.InvariantCulture;
    const BindingFlags anyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    // The callbacks that the store, the ads and the game server answer into, and the steps that write the
    // purchase record or free time: no button reaches them, nor any of PoserBillingManager.
    static readonly string[] notButtons = { "poserMainManager.SuccessPurchase", "poserMainManager.SuccessPurchaseDLC",
        "poserMainManager.SuccessPurchaseSet", "poserMainManager.SuccessRewardAds", "poserMainManager.SetPurchaseUser",
        "PoserRotationChecker.SetPurchaseUser", "PoserAds.RemoveAds", "PoserUserAccountManager.ForcedUpdateItems" };
    /// <summary>
    /// Type names that Show looks up in the project assembly; it lists every live instance of each
    /// with its id, selection state, place and joint lists.
    /// </summary>
    static readonly string[] spawned = { "poserModelController", "poserPropController", "poserHorseController", "PoserDragonController", "PoserVehicleController" };

    readonly TextWriter output;
    /// <summary>
    /// How many entries of EngineHost.Exceptions have been printed so far; Run prints only the ones
    /// past this count.
    /// </summary>
    int loopExceptionsSeen;
    /// <summary>
    /// Position of the previous touch, so a Moved or Ended touch carries the step since then as
    /// deltaPosition, while a Began touch carries zero.
    /// </summary>
    Vector2 lastTouch;

    // Exceptions thrown by clicked handlers (the player loop's are in EngineHost.Exceptions).
    public readonly List<Exception> HandlerExceptions = new List<Exception>();
    public bool Quit { get; private set; }
    // `frames N` takes N sixtieths of a second, as on a device (the start); tests run them at once
    public bool RealTime;

    public Commands(TextWriter output = null)
    {
        this.output = output ?? Console.Out;
    }

    public void RunAll(TextReader input)
    {
        string line;
        // Reading stops at the end of input or after a quit line; lines after quit are never read.
        while (!Quit && (line = input.ReadLine()) != null)
            Run(line);
    }

    public void Run(string line)
    {
        // Null separators split on any whitespace, so "tap   540 1165" gives three words and a
        // blank line gives none.
        string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped without being echoed.
        if (w.Length == 0 || w[0].StartsWith("#"))
            return;
        output.WriteLine("> " + string.Join(" ", w));
        // A handler called through reflection comes back wrapped in TargetInvocationException, so
        // its inner exception is the one kept. Format, argument, index, cast and overflow errors
        // from a malformed line print as "?" and the next line still runs. Any other exception
        // leaves Run.
        try
        {
            Do(w);
        }
        catch (TargetInvocationException e)
        {
            HandlerExceptions.Add(e.InnerException);
            output.WriteLine("! exception in the handler: " + e.InnerException);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is InvalidCastException || e is OverflowException)
        {
            output.WriteLine("? " + e.Message);
        }
        // after an EngineHost.Reset the list starts again
        loopExceptionsSeen = Math.Min(loopExceptionsSeen, EngineHost.Exceptions.Count);
        for (; loopExceptionsSeen < EngineHost.Exceptions.Count; loopExceptionsSeen++)
        {
            Exception e = EngineHost.Exceptions[loopExceptionsSeen];
            output.WriteLine("! exception in the loop: " + e.GetType().Name + ": " + e.Message);
        }
    }

    void Do(string[] w)
    {
        switch (w[0].ToLowerInvariant())
        {
            case "tap":
                // A single word is a collider name turned into a screen point; two numbers are x
                // and y. "tap 540" alone is therefore looked up as a collider named 540.
                Vector2 at = w.Length == 2 ? OnScreen(w[1]) : new Vector2(Num(w[1]), Num(w[2]));
                Touch(TouchPhase.Began, at.x, at.y);
                Touch(TouchPhase.Ended, at.x, at.y);
                break;
            case "touch":
                Touch((TouchPhase)Enum.Parse(typeof(TouchPhase), w[1], true), Num(w[2]), Num(w[3]));
                break;
            case "drag":
                // Five Moved steps by default. For "drag 0 0 100 50" they fall at (20,10), (40,20)
                // … (100,50), then Ended at the end point. With 0 steps there is no Moved touch at
                // all.
                int steps = w.Length > 5 ? int.Parse(w[5], inv) : 5;
                Touch(TouchPhase.Began, Num(w[1]), Num(w[2]));
                for (int i = 1; i <= steps; i++)
                    Touch(TouchPhase.Moved, Num(w[1]) + (Num(w[3]) - Num(w[1])) * i / steps, Num(w[2]) + (Num(w[4]) - Num(w[2])) * i / steps);
                Touch(TouchPhase.Ended, Num(w[3]), Num(w[4]));
                break;
            case "click":
                Click(w);
                break;
            case "slider":
                Slide(w);
                break;
            case "key":
                // The KeyCode name is parsed ignoring case and released through KeyUp, then one
                // frame runs.
                EngineHost.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                EngineHost.Step();
                break;
            case "frames":
                // Without RealTime, RunFrames runs them with no waiting. With it, each frame is
                // stepped and followed by a 16 ms sleep, close to 60 frames a second.
                int frames = int.Parse(w[1], inv);
                if (!RealTime)
                    EngineHost.RunFrames(frames);
                // as a device runs them, 60 a second
                for (int i = 0; RealTime && i < frames; i++)
                {
                    EngineHost.Step();
                    System.Threading.Thread.Sleep(16);
                }
                break;
            case "show":
                output.Write(Show());
                break;
            case "tree":
                foreach (GameObject root in EngineHost.AllGameObjects)
                    Tree(root.transform, "");
                break;
            case "quit":
                Quit = true;
                break;
            default:
                // The unknown word becomes an ArgumentException, which Run prints as a "?" line.
                throw new ArgumentException("unknown line: " + w[0] + " (tap, touch, drag, click, slider, key, frames, show, tree, quit)");
        }
    }

    // The scene's objects: name, (off) when inactive itself, and the components.
    void Tree(Transform t, string indent)
    {
        // Describe names only the components on this object, so each tree line shows its own and
        // not its children's.
        output.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (off)") + ": " + Describe(t.gameObject));
        for (int i = 0; i < t.childCount; i++)
            Tree(t.GetChild(i), indent + "  ");
    }

    static float Num(string s) => float.Parse(s, inv);

    void Touch(TouchPhase phase, float x, float y)
    {
        var pos = new Vector2(x, y);
        // Always finger 0. Each call sets one touch and runs one frame, so the phase is seen for
        // exactly one step.
        EngineHost.SetTouches(new Touch { fingerId = 0, position = pos, phase = phase, tapCount = 1,
            deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - lastTouch });
        lastTouch = pos;
        EngineHost.Step();
    }

    // click <Type>[@object] <Method> [args]: the public handler an NGUI button would call, then a frame.
    void Click(string[] w)
    {
        Component target = Find(w[1]);
        // The words after the method name stay strings until a method is chosen. The pick is the
        // first public instance method with that name and that number of parameters, so overloads
        // with equal counts are not told apart by type.
        object[] args = w.Skip(3).ToArray<object>();
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
            .FirstOrDefault(x => x.Name == w[2] && x.GetParameters().Length == args.Length);
        // The refusal is checked by type and method name before the method's existence, so a
        // listed callback or anything on PoserBillingManager is refused even when the argument
        // count is wrong.
        if (target is PoserBillingManager || notButtons.Contains(target.GetType().Name + "." + w[2]))
            throw new ArgumentException(target.GetType().Name + "." + w[2] + " is no button: refused");
        if (m == null)
            throw new ArgumentException(target.GetType().Name + " has no " + w[2] + " taking " + args.Length + " argument(s)");
        ParameterInfo[] ps = m.GetParameters();
        // Each word becomes its parameter's type, e.g. "0" for an int parameter becomes 0.
        // Unparsable text throws FormatException, which Run prints as "?".
        for (int i = 0; i < args.Length; i++)
            args[i] = Convert((string)args[i], ps[i].ParameterType);
        m.Invoke(target, args);
        EngineHost.Step();
    }

    /// <summary>
    /// Enums parse by name or number ignoring case, strings pass as typed, and other types go
    /// through ChangeType with the invariant culture, so "0.5" means a half whatever the machine's
    /// locale.
    /// </summary>
    static object Convert(string s, Type t)
    {
        if (t.IsEnum)
            return Enum.Parse(t, s, true);
        if (t == typeof(string))
            return s;
        return System.Convert.ChangeType(s, t, inv);
    }

    // slider <Type>[@object] <value> [frames]: the slider (the UISlider/UIProgressBar itself, or the one a
    // script holds) takes the value (its onChange runs), it is held for the frames, then let go.
    void Slide(string[] w)
    {
        Component target = Find(w[1]);
        // The search order is the found component itself, then a UIProgressBar on the same object,
        // then the first instance field of the target holding one.
        var bar = target as UIProgressBar ?? target.GetComponent<UIProgressBar>();
        if (bar == null)
            bar = target.GetType().GetFields(anyInstance).Select(f => f.GetValue(target)).OfType<UIProgressBar>().FirstOrDefault();
        if (bar == null)
            throw new ArgumentException(w[1] + " holds no slider");
        bar.value = Num(w[2]);
        // The hold defaults to one frame. The release of mouse button 0 and one more frame stand
        // for letting go.
        EngineHost.RunFrames(w.Length > 3 ? int.Parse(w[3], inv) : 1);
        EngineHost.MouseButtonUp(0);
        EngineHost.Step();
    }

    // Where the active collider of that name (a pick box such as highlight_LeftHand) shows on the screen.
    static Vector2 OnScreen(string name)
    {
        // The first active collider with that name wins. Its bounds centre is projected to
        // viewport coordinates (0 to 1) and scaled by the screen, e.g. viewport (0.5, 0.6) on
        // 1080x1920 gives (540, 1152).
        foreach (Collider c in PoserScene.All(typeof(Collider)))
            if (c.name == name && c.gameObject.activeInHierarchy)
            {
                Vector3 p = Camera.main.WorldToViewportPoint(c.bounds.center);
                return new Vector2(p.x * Screen.width, p.y * Screen.height);
            }
        throw new ArgumentException("no active collider " + name);
    }

    // The active component of that type (and object name, after '@') in the scene.
    static Component Find(string spec)
    {
        string[] p = spec.Split('@');
        // Project types are searched before the engine's, so a project type with a matching name
        // takes precedence.
        Type t = project.GetTypes().Concat(typeof(Component).Assembly.GetTypes())
            .FirstOrDefault(x => x.Name == p[0] && typeof(Component).IsAssignableFrom(x));
        if (t == null)
            throw new ArgumentException("no component type " + p[0]);
        // Exactly one active match is needed. With several, the message lists their names so the
        // line can add @name.
        List<Component> found = PoserScene.All(t).Where(c => c.gameObject.activeInHierarchy && (p.Length < 2 || c.name == p[1])).ToList();
        if (found.Count != 1)
            throw new ArgumentException(found.Count == 0 ? "no active " + spec
                : found.Count + " active " + spec + ", name one: " + string.Join(", ", found.Select(c => "@" + c.name)));
        return found[0];
    }

    // What the screen would show: the open panels (popups and layers) with their texts, and the objects.
    public static string Show()
    {
        var sb = new StringBuilder();
        sb.AppendLine("screen " + Screen.width + "x" + Screen.height + ", frame " + Time.frameCount);
        List<UIPanel> panels = PoserScene.All(typeof(UIPanel)).Cast<UIPanel>()
            .Where(p => p.gameObject.activeInHierarchy).OrderByDescending(p => p.depth).ToList();
        foreach (UIPanel panel in panels)
        {
            string parts = Describe(panel.gameObject);
            sb.AppendLine("panel " + panel.name + (parts == "-" ? "" : " (" + parts + ")"));
            foreach (UILabel label in panel.GetComponentsInChildren<UILabel>())
                if (!string.IsNullOrEmpty(label.text) && NearestPanel(label.transform) == panel)
                    sb.AppendLine("  " + label.name + ": " + label.text.Replace("\n", " / "));
        }
        if (Services.Ads.BannerShown)
            sb.AppendLine("banner (the ads stand-in's) at the bottom");
        poserMainManager mm = poserMainManager.instance;
        Camera cam = Camera.main;
        if (cam != null)
            sb.AppendLine("camera at " + V(cam.transform.position) + " looking " + V(cam.transform.eulerAngles) + ", fov " + cam.fieldOfView.ToString("0.#", inv));
        int count = 0;
        foreach (string typeName in spawned)
            foreach (Component c in PoserScene.All(project.GetType(typeName)))
            {
                count++;
                // Selected means some public field of poserMainManager whose name starts with
                // curSelected refers to this very component.
                bool selected = mm != null && typeof(poserMainManager).GetFields()
                    .Any(f => f.Name.StartsWith("curSelected") && ReferenceEquals(f.GetValue(mm), c));
                // Without a uniqueID field the id is null and the line shows "#" followed by
                // nothing.
                object id = c.GetType().GetField("uniqueID")?.GetValue(c);
                sb.AppendLine(typeName + " #" + id + " " + c.name + (selected ? " [selected]" : "") + (c.gameObject.activeInHierarchy ? "" : " (hidden)")
                    + " at " + V(c.transform.position) + " turned " + V(c.transform.eulerAngles) + " scale " + V(c.transform.localScale));
                // Joint lists are public fields with Joint in the name whose type fits
                // IEnumerable<GameObject>, such as GameObject[]. Null lists and null entries are
                // skipped, and an empty list prints nothing.
                foreach (FieldInfo f in c.GetType().GetFields().Where(f => f.Name.Contains("Joint") && typeof(IEnumerable<GameObject>).IsAssignableFrom(f.FieldType)))
                {
                    var joints = ((IEnumerable<GameObject>)f.GetValue(c) ?? new GameObject[0]).Where(j => j != null).ToList();
                    if (joints.Count > 0)
                        sb.AppendLine("  " + f.Name + ": " + string.Join(", ", joints.Select(j => j.name + " " + V(j.transform.localEulerAngles))));
                }
            }
        if (count == 0)
            sb.AppendLine("no objects in the scene");
        return sb.ToString();
    }

    static readonly Assembly project = typeof(poserMainManager).Assembly;

    /// <summary>
    /// The walk starts at the transform itself and climbs through parents, returning the first
    /// UIPanel found, or null at the root.
    /// </summary>
    static UIPanel NearestPanel(Transform t)
    {
        for (; t != null; t = t.parent)
        {
            UIPanel p = t.GetComponent<UIPanel>();
            if (p != null)
                return p;
        }
        return null;
    }

    /// <summary>
    /// Inactive components are included, then only those on this very object are kept, without
    /// UIPanel. "-" stands for none, which Show tests for.
    /// </summary>
    static string Describe(GameObject go) => string.Join(", ", go.GetComponentsInChildren<MonoBehaviour>(true)
        .Where(c => c.gameObject == go && !(c is UIPanel)).Select(c => c.GetType().Name).DefaultIfEmpty("-"));

    /// <summary>
    /// Each axis gets at most two decimals in the invariant culture, e.g. 1.5 prints as "1.5" and 2
    /// as "2".
    /// </summary>
    static string V(Vector3 v) => "(" + v.x.ToString("0.##", inv) + ", " + v.y.ToString("0.##", inv) + ", " + v.z.ToString("0.##", inv) + ")";
}
