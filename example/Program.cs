// The start: does the host's part for the Unity scripts (Unity, the camera, the phone, the shell) and no more.
// It builds each scene's objects in code, then reads actions, one a line, and prints what the program did.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static partial class Example
{
    /// <summary>
    /// The action grammar, printed only beside an error so the user sees what a line may hold.
    /// </summary>
    const string Actions = "tap X Y | tapon NAME | hold X Y FRAMES | swipe DX DY | key NAME | tilt X Y Z | orient NAME | net on|off"
        + " | found PAGE | inview PAGE COLOUR|FILE.png | phone PAGE X Y Z | lost PAGE | press | speak WORDS | collide A B Enter|Stay|Exit"
        + " | trigger A B Enter|Stay|Exit | send NAME METHOD [ARG] | show NAME | run FRAMES | wait SECONDS | scene NAME";

    public static int Main(string[] args)
    {
        // With a path as first argument the actions come from that file, otherwise from standard
        // input.
        TextReader input = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        // UIScene is loaded and printed before the first action, so its first frame's events and
        // screen show up front.
        Start();
        Print(Console.Out);
        string line;
        while ((line = input.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped, so an action file can carry its
            // own notes.
            if (line == "" || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            // Only the listed exception kinds are reported and the loop goes on: a missing
            // argument gives IndexOutOfRangeException from a[n], a bad number FormatException, an
            // unknown KeyCode or orientation ArgumentException from Enum.Parse; any other
            // exception ends the program.
            try { Do(line); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is IOException)
            {
                Console.WriteLine("  ? " + e.Message + " (actions: " + Actions + ")");
            }
            Print(Console.Out);
            // The result of the action that asked to quit is still printed before the loop stops.
            if (Host.QuitRequested) break;
        }
        return 0;
    }

    // Starts where the app starts: UIScene, whose StartUI sets up the shell bridge and the database.
    public static void Start()
    {
        // Host and shell are reset first, and the scenes are registered before LoadScene names
        // one.
        Host.Reset();
        NativeApp.Shell.Reset();
        RegisterScenes();
        Host.LoadScene("UIScene");
        Host.RunFrames(1);
    }

    public static void Do(string line)
    {
        // Runs of spaces count as one separator; Main never passes an empty line, so a[0] always
        // exists.
        string[] a = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        switch (a[0])
        {
            case "tap": Host.Tap(F(a[1]), F(a[2])); break;
            // WorldToScreenPoint counts y up from the bottom while Tap is given y from the top: on
            // a screen 800 high, s.y 600 becomes a tap at y 200.
            case "tapon": Vector3 s = UnityEngine.Camera.main.WorldToScreenPoint(Named(a[1]).transform.position); Host.Tap(s.x, Screen.height - s.y); break;
            case "hold": Host.Hold(F(a[1]), F(a[2]), int.Parse(a[3])); break;
            case "swipe": Host.Swipe(F(a[1]), F(a[2])); break;
            case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), a[1])); break;
            case "tilt": Host.Tilt(new Vector3(F(a[1]), F(a[2]), F(a[3]))); Host.RunFrames(1); break;
            case "orient": Host.Orient((DeviceOrientation)Enum.Parse(typeof(DeviceOrientation), a[1])); Host.RunFrames(1); break;
            // Any word but off turns the network on, as a local-area connection.
            case "net": Host.Reachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork; break;
            case "found": Found(a[1]); break;
            case "inview": InView(a[1], a[2]); break;
            case "phone": MovePhone(a[1], new Vector3(F(a[2]), F(a[3]), F(a[4]))); break;
            case "lost": Lost(a[1]); break;
            case "press": NativeApp.Shell.PressDialogButton(); Host.RunFrames(1); break;
            // The words after speak are joined with single spaces; speak alone sends an empty
            // string.
            case "speak": NativeApp.Shell.Speak(string.Join(" ", a.Skip(1))); Host.RunFrames(1); break;
            case "collide": Host.Collide(Named(a[1]), Named(a[2]), a[3]); Host.RunFrames(1); break;
            case "trigger": Host.Trigger(Named(a[1]), Named(a[2]), a[3]); Host.RunFrames(1); break;
            // Everything after the method is one argument; with none, null is passed, so the
            // message goes without a value.
            case "send": NativeApp.Shell.UnitySendMessage(a[1], a[2], a.Length > 3 ? string.Join(" ", a.Skip(3)) : null); Host.RunFrames(1); break;
            case "show": Show(Named(a[1]).transform, Console.Out); break;
            case "run": Host.RunFrames(int.Parse(a[1])); break;
            case "wait": Host.RunSeconds(F(a[1])); break;
            case "scene": Host.LoadScene(a[1]); Host.RunFrames(1); break;
            default: throw new ArgumentException("unknown action " + a[0]);
        }
    }

    /// <summary>
    /// Invariant culture so 0.5 parses the same whatever the machine's locale.
    /// </summary>
    static float F(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

    static GameObject Named(string name)
    {
        // Unity's Find returns only active objects, so hidden ones are looked up in
        // Host.AllObjects.
        GameObject go = GameObject.Find(name) ?? Host.AllObjects.FirstOrDefault(g => g.name == name);
        if (go == null) throw new ArgumentException("no object " + name);
        return go;
    }

    // An object and its children: shown or hidden, where, turned and how large.
    static void Show(Transform t, TextWriter o, string indent = "  ")
    {
        o.WriteLine(indent + t.name + (t.gameObject.activeSelf ? "" : " (hidden)") + " at " + t.localPosition + " turned " + t.localEulerAngles + " size " + t.localScale);
        // Depth first, two more spaces for each level down.
        foreach (Transform child in t) Show(child, o, indent + "  ");
    }

    /// <summary>
    /// The screen as last printed, so a screen is printed only when it changes; an empty screen at
    /// start prints nothing.
    /// </summary>
    static string lastLabels = "", lastImages = "";

    // Prints what happened since the last print: log lines, dialogs, sounds, animations, textures, scenes; then what is on screen.
    public static void Print(TextWriter o)
    {
        foreach (string e in Host.TakeEvents()) o.WriteLine("  " + e);
        string labels = Drawn("label "), images = Drawn("texture ");
        if (labels != lastLabels) o.WriteLine("  on screen: " + labels);
        if (images != lastImages) o.WriteLine("  images on screen: " + images);
        lastLabels = labels;
        lastImages = images;
    }

    static string Drawn(string kind)
    {
        // Drawn entries carry their kind as a prefix, which is cut off: ["label Hi", "texture bg",
        // "label Go"] gives "Hi | Go" for labels.
        return string.Join(" | ", Host.Drawn.Where(d => d.StartsWith(kind)).Select(d => d.Substring(kind.Length)));
    }
}
