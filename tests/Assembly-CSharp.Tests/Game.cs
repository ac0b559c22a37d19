using System.Linq;
using UnityEngine;

// Drives the game as a player does, through examples/Play's commands and scenes.
static class Game
{
    public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Command));

    public static string Drawn => string.Join("\n", StandIn.Drawn);

    // From a fresh start, past the splash and startup scenes to the main menu; `before` runs
    // before the main menu starts; prefs is the stored PlayerPrefs file, if any.
    public static void ToMainMenu(System.Action before = null, string prefs = null)
    {
        Program.Start(prefs);
        before?.Invoke();
        Do("key Space", "run 1");
    }

    // Through the level select's first slot and its Play button into level1.
    public static void ToLevel(System.Action before = null)
    {
        ToMainMenu(before);
        Do("tap 700 270", "run 0.5");
        TapSlot(1);
        Do("tap 865 457", "run 0.1");
    }

    public static Rigidbody Ball => GameObject.Find("ball").rigidbody;

    // A tap on level slot n, on its page of the level select.
    public static string TapSlot(int n) => Do($"tap {220 + 320 * ((n - 1) % 3)} {128 + 192 * ((n - 1) % 9 / 3)}", "run 0.1");

    public static int SeedThatPromptsToRate()
    {
        for (int seed = 0; ; seed++)
        {
            Random.seed = seed;
            if (Random.Range(0, 23) == 10) return seed;
        }
    }
}
