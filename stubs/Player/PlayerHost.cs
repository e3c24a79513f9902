// The host's part (it stands in for Unity's player): registers the scene table (Scenes.cs), loads
// the first scene and runs frames, about 30 a second. Typed commands, one a line, stand in for the
// screen and the touch screen:
//   show               the active labels and inputs of the scene (object path: text), and buttons
//                      (with their sprite) and objects that carry a collider
//   click PATH         a click on that object, as NGUI's camera sends it; on an object that carries
//                      a collider also a tap on the screen where it shows (FingerGestures)
//   type PATH TEXT     sets a UIInput's text
//   drag PATH X1 Y1 X2 Y2  a finger pressed on that object at screen point X1 Y1, moved to X2 Y2
//                      over 5 frames (OnPress, OnDrag with the pointer there), lifted
//   wait SECONDS       runs frames for that long
//   quit               ends (end of input ends too)
// A PATH is an object's path from its root ("UI Root/Camera/...") or the end of one; where
// siblings share a name, the later ones are told apart as name[1], name[2] ...
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;

public sealed class PlayerHost
{
    public const float FrameTime = 1f / 30f;
    readonly bool m_realTime;

    /// <param name="dataFolder">the device's storage (persistentDataPath, dataPath)</param>
    /// <param name="realTime">frames follow the clock; otherwise they run only during wait, without sleeping</param>
    public PlayerHost(string dataFolder, bool realTime)
    {
        m_realTime = realTime;
        if (dataFolder != null) Application.DataFolder = dataFolder;
        string device = Path.Combine(AppContext.BaseDirectory, "device.txt");
        if (File.Exists(device))
            foreach (string line in File.ReadAllLines(device))
            {
                int eq = line.IndexOf('=');
                if (eq < 0 || line.StartsWith("//")) continue;
                Device(line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim());
            }
        Scenes.Register();
    }

    /// <summary>One of the device's answers, as a line of device.txt gives it.</summary>
    public static void Device(string key, string value)
    {
        if (key == "ucAccount") UCAndroidGameSdk.Account = int.Parse(value);
        else if (key == "location") LocationService.Position = value == "off" ? (LocationInfo?)null : new LocationInfo
        {
            latitude = float.Parse(value.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture),
            longitude = float.Parse(value.Split(',')[1], System.Globalization.CultureInfo.InvariantCulture),
        };
        else if (key.StartsWith("host ")) WWW.Hosts[key.Substring(5)] = value;
        else AndroidJavaObject.Values[key] = value;
    }

    public void Start() { EngineHost.LoadScene(Scenes.First); }

    public void Frame()
    {
        EngineHost.Step(FrameTime);
        if (m_realTime) Thread.Sleep((int)(FrameTime * 1000));
    }

    public void Wait(float seconds)
    {
        int frames = Math.Max(1, (int)Math.Round(seconds / FrameTime));
        for (int i = 0; i < frames && !Application.QuitRequested; i++) Frame();
    }

    /// <summary>Runs one command line and returns what it prints.</summary>
    public string Execute(string line)
    {
        line = line.Trim();
        if (line.Length == 0 || line.StartsWith("#")) return "";
        string[] parts = line.Split(new[] { ' ' }, 2);
        string arg = parts.Length > 1 ? parts[1].Trim() : "";
        string result;
        switch (parts[0])
        {
            case "show": result = Show(); break;
            case "click": result = Click(arg); break;
            case "type": result = Type(arg); break;
            case "drag": result = Drag(arg); break;
            case "wait":
                float s;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out s)) return "wait: seconds?\n";
                Wait(s);
                return "";
            case "quit": Application.Quit(); return "";
            default: return "unknown command: " + parts[0] + " (show, click PATH, type PATH TEXT, drag PATH X1 Y1 X2 Y2, wait SECONDS, quit)\n";
        }
        if (!m_realTime) Frame();
        return result;
    }

    static IEnumerable<GameObject> ActiveObjects()
    {
        Stack<Transform> stack = new Stack<Transform>();
        foreach (GameObject r in EngineHost.RootObjects.Reverse()) stack.Push(r.transform);
        while (stack.Count > 0)
        {
            Transform t = stack.Pop();
            if (!t.gameObject.activeInHierarchy) continue;
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
        }
    }

    static string Show()
    {
        StringBuilder sb = new StringBuilder();
        foreach (GameObject go in ActiveObjects())
        {
            UIInput input = go.GetComponents<UIInput>().FirstOrDefault();
            if (input != null && input.enabled) sb.Append(PathOf(go)).Append(" [input]: ").Append(input.text).Append('\n');
            UILabel label = go.GetComponents<UILabel>().FirstOrDefault();
            if (label != null && label.enabled && !string.IsNullOrEmpty(label.text)) sb.Append(PathOf(go)).Append(": ").Append(label.text.Replace("\n", " / ")).Append('\n');
            else if (IsButton(go)) sb.Append(PathOf(go)).Append(" [button]").Append(Sprite(go)).Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>The sprite a button shows (on it or a child of it), if any.</summary>
    static string Sprite(GameObject go)
    {
        UISprite sprite = go.GetComponents<UISprite>().Concat(Enumerable.Range(0, go.transform.childCount).SelectMany(i => go.transform.GetChild(i).gameObject.GetComponents<UISprite>()))
            .FirstOrDefault(x => x.enabled && x.gameObject.activeInHierarchy && !string.IsNullOrEmpty(x.spriteName));
        return sprite == null ? "" : " " + sprite.spriteName;
    }

    static bool IsButton(GameObject go)
    {
        if (go.GetComponents<Collider>().Any(c => c.enabled)) return true;
        UIEventListener l = go.GetComponents<UIEventListener>().FirstOrDefault();
        if (l != null && l.onClick != null) return true;
        return go.GetComponents<MonoBehaviour>().Any(m => !(m is UIEventListener) && m.GetType().GetMethod("OnClick",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic) != null);
    }

    /// <summary>The object's path from its root, with [n] after a name that earlier siblings share.</summary>
    public static string PathOf(GameObject go)
    {
        Transform t = go.transform, p = t.parent;
        int same = 0;
        if (p != null)
            for (int i = 0; i < p.childCount && p.GetChild(i) != t; i++)
                if (p.GetChild(i).name == go.name) same++;
        string name = same > 0 ? go.name + "[" + same + "]" : go.name;
        return p == null ? name : PathOf(p.gameObject) + "/" + name;
    }

    /// <summary>The active object at this path from a root, or else the first whose path ends with it.</summary>
    public static GameObject Find(string path)
    {
        path = path.Trim('/');
        List<GameObject> all = ActiveObjects().ToList();
        return all.FirstOrDefault(g => PathOf(g) == path) ?? all.FirstOrDefault(g => PathOf(g).EndsWith("/" + path));
    }

    static string Click(string path)
    {
        GameObject go = Find(path);
        if (go == null) return "no active object " + path + "\n";
        // an object in the world is touched where the main camera shows it
        Collider collider = go.GetComponents<Collider>().FirstOrDefault(c => c.enabled);
        Camera camera = Camera.main;
        Vector3 screen = collider != null && camera != null ? camera.WorldToScreenPoint(collider.bounds.center) : Vector3.zero;
        if (collider != null && camera != null) Input.mousePosition = new Vector3(screen.x, screen.y, 0);
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        if (go) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        if (collider != null && camera != null) FingerGestures.Tap(new Vector2(screen.x, screen.y));
        return "";
    }

    string Drag(string arg)
    {
        string[] p = arg.Split(' ');
        float[] xy = new float[4];
        for (int i = 0; i < 4; i++)
            if (p.Length < 5 || !float.TryParse(p[p.Length - 4 + i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out xy[i])) return "drag: PATH X1 Y1 X2 Y2?\n";
        string path = string.Join(" ", p, 0, p.Length - 4);
        GameObject go = Find(path);
        if (go == null) return "no active object " + path + "\n";
        Vector3 from = new Vector3(xy[0], xy[1], 0), to = new Vector3(xy[2], xy[3], 0);
        Input.mousePosition = from;
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        for (int i = 1; i <= 5 && go; i++)
        {
            Frame();
            Vector3 at = from + (to - from) * (i / 5f);
            Vector2 delta = at - Input.mousePosition;
            Input.mousePosition = at;
            go.SendMessage("OnDrag", delta, SendMessageOptions.DontRequireReceiver);
        }
        if (go) go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        return "";
    }

    /// <summary>PATH may hold spaces: the shortest leading part that names an input is the path.</summary>
    static string Type(string arg)
    {
        for (int i = arg.IndexOf(' '); ; i = arg.IndexOf(' ', i + 1))
        {
            GameObject go = Find(i < 0 ? arg : arg.Substring(0, i));
            UIInput input = go == null ? null : go.GetComponents<UIInput>().FirstOrDefault();
            if (input != null)
            {
                input.text = i < 0 ? "" : arg.Substring(i + 1);
                return "";
            }
            if (i < 0) return "no active input " + arg + "\n";
        }
    }

    /// <summary>Plays: frames run, commands come from input, output goes to output.</summary>
    public void Run(TextReader input, TextWriter output)
    {
        Start();
        BlockingCollection<string> lines = new BlockingCollection<string>();
        new Thread(() =>
        {
            string l;
            while ((l = input.ReadLine()) != null) lines.Add(l);
            lines.CompleteAdding();
        }) { IsBackground = true }.Start();
        while (!Application.QuitRequested)
        {
            string line;
            if (m_realTime)
            {
                if (lines.TryTake(out line)) output.Write(Execute(line));
                else if (lines.IsCompleted) break;
                else Frame();
            }
            else
            {
                if (!lines.TryTake(out line, -1)) break;
                output.Write(Execute(line));
            }
            output.Flush();
        }
        EngineHost.Quit();
    }
}

static class Program
{
    static void Main(string[] args)
    {
        string data = null;
        bool realTime = true;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data" && i + 1 < args.Length) data = args[++i];
            else if (args[i] == "--fast") realTime = false;
        }
        new PlayerHost(data, realTime).Run(Console.In, Console.Out);
        // the player's process ends, and with it the scripts' threads
        Environment.Exit(0);
    }
}
