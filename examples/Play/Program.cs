// The start of the game on the engine stand-in: registers the scenes, loads the splash and reads
// the player's commands from standard input, one a line, printing what the engine logs.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    static int logged;
    static string prefsFile;

    public static void Main()
    {
        Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "LabyrinthGame", "prefs.json"));
        // Unity seeds its Random differently at each start.
        UnityEngine.Random.seed = Environment.TickCount;
        Console.Write(NewLog());
        string line;
        while (!Quit && (line = Console.ReadLine()) != null)
            if (line.Trim() != "") Console.Write(Command(line));
        End();
    }

    public static bool Quit => StandIn.Log.Contains("quit");

    // A start reads the stored PlayerPrefs from prefs, when given, and the end writes them back.
    public static void Start(string prefs = null)
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        StandIn.Reset();
        prefsFile = prefs;
        if (prefs != null) StandIn.ReadPrefs(prefs);
        logged = 0;
        Scenes.Register();
        Application.LoadLevel("splash");
        StandIn.Frame();
    }

    public static void End()
    {
        if (prefsFile != null) StandIn.WritePrefs(prefsFile);
    }

    // Runs one command and gives what it prints.
    public static string Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var shown = new StringBuilder();
        if (!Readable(w)) return "can't read: " + line + Environment.NewLine;
        switch (w[0])
        {
            case "run": Frames((int)Math.Round(N(w[1]) * 60)); break;
            case "tap":
                StandIn.Press(N(w[1]), N(w[2]));
                StandIn.Frame();
                StandIn.Release(N(w[1]), N(w[2]));
                StandIn.Frame();
                break;
            case "swipe":
                float x1 = N(w[1]), y1 = N(w[2]), x2 = N(w[3]), y2 = N(w[4]);
                StandIn.Press(x1, y1);
                StandIn.Frame();
                for (int i = 1; i <= 5; i++)
                {
                    StandIn.Drag(x1 + (x2 - x1) * i / 5, y1 + (y2 - y1) * i / 5);
                    StandIn.Frame();
                }
                StandIn.Release(x2, y2);
                StandIn.Frame();
                break;
            case "tilt": StandIn.Tilt(N(w[1]), N(w[2])); break;
            case "pause":
            case "resume":
                StandIn.ApplicationPause(w[0] == "pause");
                StandIn.Frame();
                break;
            case "key": StandIn.Key(Enum.Parse<KeyCode>(w[1])); Frames(2); break;
            case "look":
                if (w.Length > 1) shown.AppendLine(Look(string.Join(" ", w.Skip(1))));
                else foreach (var l in StandIn.Drawn) shown.AppendLine(l);
                break;
            default: return "unknown command: " + line + Environment.NewLine;
        }
        return shown + NewLog();
    }

    // One object as the editor's inspector would show it.
    static string Look(string name)
    {
        if (!Scenes.Made.TryGetValue(name, out var g) || !g) return "no " + name;
        var t = g.transform;
        var s = $"{name}: active {g.activeInHierarchy}, position {t.position}, rotation {t.rotation.eulerAngles}, scale {t.localScale}";
        if (g.rigidbody) s += $", velocity {g.rigidbody.velocity}";
        var r = g.renderer;
        if (r) s += $", renderer {(r.enabled ? "enabled" : "disabled")}, texture {(r.material.mainTexture ? r.material.mainTexture.name : "none")}, color {r.material.color}, offset {r.material.mainTextureOffset}";
        if (g.audio) s += $", volume {g.audio.volume:0.##}";
        return s;
    }

    // Whether the command has the arguments it takes: numbers, or for key a key's name.
    static bool Readable(string[] w)
    {
        int count = w[0] switch { "run" or "key" => 1, "tap" or "tilt" => 2, "swipe" => 4, _ => 0 };
        return w.Length > count && w.Skip(1).Take(count).All(a => w[0] == "key" ? Enum.TryParse<KeyCode>(a, out _) : float.TryParse(a, NumberStyles.Float, CultureInfo.InvariantCulture, out _));
    }

    static float N(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Frames(int n)
    {
        for (int i = 0; i < n && !Quit; i++) StandIn.Frame();
    }

    static string NewLog()
    {
        var lines = StandIn.Log.Skip(logged).Select(l => l + Environment.NewLine);
        logged = StandIn.Log.Count;
        return string.Concat(lines);
    }
}
