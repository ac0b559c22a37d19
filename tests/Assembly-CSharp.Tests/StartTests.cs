/*
 * Checks the start sequence. The splash fades its logo in, shows "Loading..." at about four
 * seconds and then loads the startup scene, or does so at once on Space. Startup then sets the
 * two-times screen layout and opens the main menu, where Escape quits.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashFadesInTheLogoThenLoadsStartupAfterFourSeconds()
    {
        Program.Start();
        Game.Do("run 0.1");
        Assert.Contains("texture logo 270,50 540x540 hidden", Game.Drawn);
        Game.Do("run 1");
        Assert.Contains("texture logo 270,50 540x540", Game.Drawn);
        Assert.DoesNotContain("hidden", Game.Drawn);
        // The total reaches 3.9 s with no load yet; 0.2 s more shows "Loading...", and the startup
        // scene loads within the next 0.7 s.
        Assert.DoesNotContain("load startup", Game.Do("run 2.8"));
        Game.Do("run 0.2");
        Assert.Contains("label \"Loading...\"", Game.Drawn);
        Assert.Contains("load startup", Game.Do("run 0.7"));
    }

    [Fact]
    public void SpaceSkipsTheSplashAtOnce()
    {
        Program.Start();
        Game.Do("key Space");
        Assert.Contains("label \"Loading...\"", Game.Drawn);
        Assert.Contains("load startup", Game.Do("run 0.6"));
        // Startup passes on to the main menu within another 0.1 s.
        Assert.Contains("load mainMenu", Game.Do("run 0.1"));
    }

    [Fact]
    public void StartupSetsTheTwoTimesLayoutAndKeepsTheRollingSound()
    {
        Game.ToMainMenu();
        // The layout is 1080x640 with the "2x/" resource prefix and a scale of 2.
        Assert.Equal((1080, 640, "2x/", 2), (mainMenu.SCREEN_WIDTH, mainMenu.SCREEN_HEIGHT, mainMenu.resourcePrefix, mainMenu.mul));
        Assert.Equal("mainMenu", Application.loadedLevelName);
        Assert.NotNull(GameObject.Find("ballRollingSoundObj"));
    }

    [Fact]
    public void MainMenuOpensWithItsButtonsAndEscapeQuits()
    {
        Game.ToMainMenu();
        Game.Do("run 1");
        foreach (var button in new[] { "button \"Play Game\" 560,230", "button \"Settings\" 560,330", "button \"More Games\" 560,430", "button [aboutBtn_n]", "button [statsBtn_n]" })
            Assert.Contains(button, Game.Drawn);
        Assert.Contains("texture gameName", Game.Drawn);
        Assert.Contains("quit", Game.Do("key Escape"));
        // Besides showing "quit" in the output, Escape sets Program.Quit.
        Assert.True(Program.Quit);
    }
}
