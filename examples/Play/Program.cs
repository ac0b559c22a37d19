// The start of the game on the engine stand-in: registers the scenes, loads the splash and reads
// the player's commands from standard input, one a line, printing what the engine logs.
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Program
{
    static int logged;

    public static void Main()
    {
        Start();
        Console.Write(NewLog());
        string line;
        while (!Quit && (line = Console.ReadLine()) != null)
            if (line.Trim() != "") Console.Write(Command(line));
    }

    public static bool Quit => StandIn.Log.Contains("quit");

    public static void Start()
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        StandIn.Reset();
        logged = 0;
        Scenes.Register();
        Application.LoadLevel("splash");
        StandIn.Frame();
    }

    // Runs one command and gives what it prints.
    public static string Command(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var shown = new StringBuilder();
        switch (w[0])
        {
            case "run": Frames((int)Math.Round(N(w[1]) * 60)); break;
            case "key": StandIn.Key(Enum.Parse<KeyCode>(w[1])); Frames(2); break;
            case "look":
                foreach (var l in StandIn.Drawn) shown.AppendLine(l);
                break;
            default: return "unknown command: " + line + Environment.NewLine;
        }
        return shown + NewLog();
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
