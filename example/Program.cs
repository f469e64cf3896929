// The start: plays the host. Registers the scenes, loads "Title" and reads commands, one a line,
// from standard input or from the file named as the first argument.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Host
{
    /// <summary>
    /// Scenes.Register comes before the load, so the names it registers, Title among them, already
    /// exist when the load is requested.
    /// </summary>
    public static void Start(string firstScene)
    {
        Scenes.Register();
        Application.LoadLevelAsync(firstScene);
        Engine.Step();
    }

    /// <summary>
    /// Matching ignores case, so "leftshift" gives LeftShift; a name that matches nothing throws
    /// FormatException, which Run reports as an unknown command.
    /// </summary>
    static KeyCode Key(string name)
    {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key)) throw new FormatException("No key named " + name);
        return key;
    }
    /// <summary>
    /// The invariant culture makes "0.5" read as one half on any locale; text that is not a number
    /// throws FormatException, which Run catches.
    /// </summary>
    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>Runs one command; false once it is "quit".</summary>
    public static bool Run(string line)
    {
        // Dropping empty entries lets words be separated by several spaces, so "hold  W  2" still
        // gives three words.
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return true;
        try
        {
            switch (w[0])
            {
                case "wait": Engine.Run(Number(w[1])); break;
                case "hold": Hold(Array.ConvertAll(w[1].Split('+'), Key), Number(w[2])); break;
                case "press": Press(Key(w[1])); break;
                case "mouse": Input.MoveMouse(Number(w[1]), Number(w[2])); Engine.Step(); break;
                case "click": Click(w[1]); break;
                case "tap": Tap(w[1]); break;
                case "screen": Console.Write(Screen()); break;
                case "quit": return false;
                default: Console.WriteLine("Unknown command: " + line); break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Unknown command: " + line);
        }
        return true;
    }

    /// <summary>Holds the keys together (e.g. W+LeftShift) for the given seconds.</summary>
    static void Hold(KeyCode[] keys, float seconds)
    {
        // All keys go down before Engine.Run and come up after it, so "hold W+LeftShift 2" keeps
        // both held together for the whole 2 seconds.
        foreach (KeyCode key in keys) Input.SetKey(key, true);
        Engine.Run(seconds);
        foreach (KeyCode key in keys) Input.SetKey(key, false);
        Engine.Step();
    }

    static void Press(KeyCode key)
    {
        // The order is down, step, up, step, so the press and the release each get their own
        // Engine.Step.
        Input.SetKey(key, true);
        Engine.Step();
        Input.SetKey(key, false);
        Engine.Step();
    }

    /// <summary>NGUI sends OnClick to the tapped widget's object.</summary>
    public static void Click(string name)
    {
        // GameObject.Find returns only active objects, so a widget on a hidden panel is reported
        // as missing. OnClick is sent to the object directly and the mouse does not move.
        GameObject target = GameObject.Find(name);
        if (target == null) { Console.WriteLine("No active UI object named " + name); return; }
        target.SendMessage("OnClick");
        Engine.Step();
    }

    public static void Tap(string name)
    {
        GameObject target = GameObject.Find(name);
        if (target == null) { Console.WriteLine("No active object named " + name); return; }
        // The target's world position goes through the camera tagged MainCamera to screen
        // coordinates, and the left mouse button is then pressed at that point.
        Input.mousePosition = Camera.main.WorldToScreenPoint(target.transform.position);
        Press(KeyCode.Mouse0);
    }

    public static string Screen()
    {
        // Each widget is written at most once, under the first kind it matches in the order label,
        // slider, toggle, sprite. A slider at 0.5 prints as 0.50.
        StringWriter o = new StringWriter();
        foreach (UIPanel p in UnityEngine.Object.FindObjectsOfType<UIPanel>()) o.WriteLine("panel " + p.name);
        foreach (UIWidget w in UnityEngine.Object.FindObjectsOfType<UIWidget>())
        {
            if (w is UILabel l) o.WriteLine("  label " + l.name + ": " + l.text);
            else if (w is UISlider s) o.WriteLine("  slider " + s.name + ": " + s.value.ToString("0.00"));
            else if (w is UIToggle t) o.WriteLine("  toggle " + t.name + ": " + t.value);
            else if (w is UISprite sp && sp.spriteName != null) o.WriteLine("  sprite " + sp.name + ": " + sp.spriteName);
        }
        foreach (UIButton b in UnityEngine.Object.FindObjectsOfType<UIButton>())
            o.WriteLine("  button " + b.name + (b.isEnabled ? "" : " (disabled)"));
        PlayerController p2 = PlayerController.instance;
        // The bool test on a Unity object is false for null and for destroyed objects, so the
        // player line is left out when there is no live player.
        if (p2) o.WriteLine("player health " + p2.health.ToString("0.0") + ", stamina " + p2.stamina.ToString("0.0") + ", position " + p2.transform.position);
        return o.ToString();
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        TextReader commands = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
        Host.Start("Title");
        string line;
        while ((line = commands.ReadLine()) != null)
        {
            // Each command is echoed before it runs, so it appears ahead of its output. Reading
            // stops at the end of input or when Run returns false on quit.
            Console.WriteLine("> " + line);
            if (!Host.Run(line)) break;
        }
    }
}
