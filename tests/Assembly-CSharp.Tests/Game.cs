using System.Linq;
using UnityEngine;

// Drives the game as a player does, through examples/Play's commands and scenes.
static class Game
{
    public static string Do(params string[] commands) => string.Concat(commands.Select(Program.Command));

    public static string Drawn => string.Join("\n", StandIn.Drawn);

    // From a fresh start, past the splash and startup scenes to the main menu.
    public static void ToMainMenu()
    {
        Program.Start();
        Do("key Space", "run 1");
    }
}
