// The start: loads the game's first scene, runs its frames and feeds it the user's typed commands, one a line,
// from standard input or from a file given as the argument. The save data stays in ./save (or $GAME_SAVE_DIR).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    const float Frame = 1f / 60f;

    public static int Main(string[] args)
    {
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? Path.GetFullPath("save");
        Console.WriteLine("Save data in " + save);
        // One culture whatever the machine's locale: the store's prices show as ¤1.00.
        System.Globalization.CultureInfo.DefaultThreadCurrentCulture = System.Globalization.CultureInfo.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
        // $GAME_RANDOM_SEED seeds the game's chance (GameManager.Random and the engine's Random), so a start can be replayed.
        string seed = Environment.GetEnvironmentVariable("GAME_RANDOM_SEED");
        if (!string.IsNullOrEmpty(seed))
        {
            UnityEngine.Random.InitState(int.Parse(seed));
            typeof(GameManager).GetField("s_Random", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, new System.Random(int.Parse(seed)));
        }
        Scenes.Start(save);
        Run(10);
        TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        string line;
        while ((line = input.ReadLine()) != null)
        {
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try { if (!Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))) break; }
            catch (Exception e) { Console.WriteLine("Exception: " + e); }
            if (Application.isQuitting) break;
        }
        return 0;
    }

    public static void Run(int frames) { for (int i = 0; i < frames; i++) EngineLoop.Step(Frame); }

    /// <summary>One typed command; false ends the start.</summary>
    public static bool Command(string[] a)
    {
        switch (a[0])
        {
            case "frames": Run(int.Parse(a[1])); break;
            case "seconds": Run((int)Math.Round(float.Parse(a[1], System.Globalization.CultureInfo.InvariantCulture) / Frame)); break;
            case "click": Click(a[1], a[2], a.Length > 3 ? a[3] : null); Run(1); break;
            case "send": Find(a[1]).SendMessage(a[2], a.Length > 3 ? Arg(a[3]) : null); Run(1); break;
            case "press": Touch(true); Run(1); break;
            case "release": Touch(false); Run(1); break;
            case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Run(1); Input.Release((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Run(1); break;
            case "dialog": AndroidDialog.Answer(a[1] == "yes"); Run(1); break;
            case "pause": EngineLoop.SendToAll("OnApplicationPause", true); Run(1); break;
            case "resume": EngineLoop.SendToAll("OnApplicationPause", false); Run(1); break;
            case "quit": EngineLoop.Quit(); return false;
            case "show": Console.Write(Show()); break;
            default: Console.WriteLine("Commands: frames N, seconds S, click TYPE[:NAME] METHOD [FIELD], send TYPE[:NAME] MESSAGE [ARG], press, release, key NAME, dialog yes|no, pause, resume, quit, show"); break;
        }
        return true;
    }

    static object Arg(string s)
    {
        bool b; int i; float f;
        if (bool.TryParse(s, out b)) return b;
        if (int.TryParse(s, out i)) return i;
        if (float.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) return f;
        return s;
    }

    /// <summary>The active component of the game's type by its name, TYPE or TYPE:NAME (the one on the object NAME), or an inactive one where asked.</summary>
    public static Component Find(string type, bool inactive = false)
    {
        string[] p = type.Split(':');
        Type t = typeof(GameManager).Assembly.GetType(p[0]) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + p[0]);
        if (t == null) throw new ArgumentException("No type " + p[0]);
        Func<Component, bool> named = o => o != null && (p.Length == 1 || o.name == p[1]);
        Component c = Object.FindObjectsOfType(t).Cast<Component>().FirstOrDefault(named);
        if (c == null && inactive) c = EngineLoop.SceneObjects().Select(o => o.GetComponent(t)).FirstOrDefault(named);
        if (c == null) throw new InvalidOperationException("No active " + type);
        return c;
    }

    /// <summary>Clicks as a scene's NGUI binding does: the button's onClick runs METHOD on the component, with the button where it takes one.
    /// A button in FIELD that is active reaches its handler on an inactive component too.</summary>
    public static void Click(string type, string method, string field)
    {
        Component target = Find(type, field != null);
        UIButton button = null;
        if (field != null)
        {
            FieldInfo f = null;
            for (Type t = target.GetType(); t != null && f == null; t = t.BaseType)
                f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (f == null) throw new ArgumentException(type + " has no field " + field);
            object v = f.GetValue(target);
            GameObject go = v as GameObject ?? (v as Component)?.gameObject;
            button = go.GetComponent<UIButton>() ?? go.AddComponent<UIButton>();
        }
        else button = new GameObject(method).AddComponent<UIButton>();
        var binding = new EventDelegate((MonoBehaviour)target, method);
        if (binding.parameters != null && binding.parameters.Length > 0 && binding.parameters[0].expectedType.IsAssignableFrom(typeof(UIButton))) binding.parameters[0].obj = button;
        button.onClick.Clear();
        button.onClick.Add(binding);
        // A disabled ValrevelButton shows its lock image over the button, and the touch goes to that.
        ValrevelButton valrevel = button.GetComponent<ValrevelButton>();
        if ((valrevel != null && !valrevel.Enable) || !UICamera.Click(button.gameObject)) Console.WriteLine("The button can't be touched now");
        if (field == null) Object.Destroy(button.gameObject);
    }

    static readonly string[] s_Gestures = { "GameTouchGesture", "GameOverTouchGesture", "TitleTouchGesture", "TouchGesture" };

    /// <summary>A finger on the game screen: NGUI sends OnPress to the touch handler that is active; the engine keeps the touch.</summary>
    public static void Touch(bool down)
    {
        var pos = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Input.SetTouches(new UnityEngine.Touch { fingerId = 0, position = pos, phase = down ? TouchPhase.Began : TouchPhase.Ended });
        if (down) Input.Press(KeyCode.Mouse0); else Input.Release(KeyCode.Mouse0);
        if (!down) { UICamera.Release(pos, true); return; }
        foreach (string name in s_Gestures)
        {
            var c = (Component)Object.FindObjectOfType(typeof(GameManager).Assembly.GetType(name));
            if (c != null) { UICamera.Press(c.gameObject, pos); return; }
        }
        Console.WriteLine("No touch handler is active");
    }

    /// <summary>What the screen would show: the status, the coins and the height record, the music that plays and the sounds started since the last show, the active panels, their labels and the characters they show.</summary>
    public static string Show()
    {
        var w = new StringWriter();
        GameManager gm = GameManager.Instance;
        if (gm == null) { w.WriteLine("(loading)"); }
        else
        {
            w.WriteLine("Status: " + gm.Status + "  height " + gm.PlayScore + "  run coins gold " + gm.GoldCoinsCount + " silver " + gm.SilverCoinsCount + " copper " + gm.CopperCoinsCount);
            StatusManager sm = StatusManager.Instance;
            if (sm != null) w.WriteLine("Coins held: gold " + sm.GoldCoinsCount + " silver " + sm.SilverCoinsCount + " copper " + sm.CopperCoinsCount + "  height record " + sm.HeightRecord);
            // The music that plays: the AudioSources under the AudioManager, by the names the game plays them by; and the
            // sound effects (the other sources) started since the last show.
            if (gm.AudioManager != null)
                w.WriteLine("Playing: " + string.Join(", ", gm.AudioManager.GetComponentsInChildren<AudioSource>().Where(a => a.isPlaying).Select(a => a.name)));
            w.WriteLine("Sounds: " + string.Join(", ", AudioSource.started.Where(a => a.GetComponentInParent<AudioManager>() == null).Select(a => a.name).Distinct()));
            AudioSource.started.Clear();
        }
        foreach (UIPanel p in Object.FindObjectsOfType<UIPanel>())
        {
            w.WriteLine("[" + p.name + "]");
            foreach (UILabel l in p.GetComponentsInChildren<UILabel>())
                if (l.GetComponentInParent<UIPanel>() == p) w.WriteLine("  " + l.name + ": " + l.text.Replace("\n", " / "));
            foreach (NumberLabel n in p.GetComponentsInChildren<NumberLabel>())
                if (n.GetComponentInParent<UIPanel>() == p) w.WriteLine("  " + n.name + ": " + n.Number);
            foreach (PlayerSetting s in p.GetComponentsInChildren<PlayerSetting>())
                if (s.GetComponentInParent<UIPanel>() == p && s.Param != null) w.WriteLine("  " + s.name + ": " + s.Param.Name);
            foreach (BananaGaugeManager g in p.GetComponentsInChildren<BananaGaugeManager>())
                if (g.GetComponentInParent<UIPanel>() == p) w.WriteLine("  " + g.name + ": " + string.Join(" ", g.GetComponentsInChildren<BananaGaugeControl>().Select(b => b.Value.ToString("0.##"))));
        }
        return w.ToString();
    }
}
