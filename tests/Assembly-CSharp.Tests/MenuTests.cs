/*
 * Drives the menu scenes through scripted input and checks what they draw, play, store and open.
 * Each test first reaches the main menu through Game.ToMainMenu, optionally seeding stored
 * preferences in its callback, then sends taps, swipes, keys, tilts and "run" time steps through
 * Game.Do. Results are read from Game.Drawn, the text Game.Do returns, live scene objects and the
 * static fields on mainMenu and ballScript. Button constants are screen coordinates shared by
 * several tests.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    const string PlayGame = "tap 700 270", Settings = "tap 700 370", About = "tap 70 470", Stats = "tap 210 470";
    const string Back = "tap 60 580", LeftArrow = "tap 50 320", RightArrow = "tap 1030 320", Yes = "tap 740 406", Cancel = "tap 340 406";

    /// <summary>
    /// Reads the current page number from the one drawn label ending in "x36" by taking the text
    /// between its first pair of quotes. Single throws if no such label or more than one is drawn,
    /// which also fails the test.
    /// </summary>
    static string Page => StandIn.Drawn.Single(l => l.StartsWith("label") && l.EndsWith("x36")).Split('"')[1];
    /// <summary>
    /// A slot counts as locked when its thumbnail has a "lock" child object.
    /// </summary>
    static bool LockShown(int slot) => GameObject.Find($"levelThumbs/{slot}/lock") != null;

    [Fact]
    public void MainMenuButtonsOpenTheirScreensAndTheStoreSearch()
    {
        Game.ToMainMenu();
        Assert.Contains("open URL market://search?q=northwindgames", Game.Do("tap 700 470"));
        foreach (var (button, shows) in new[] { (Settings, "\"Sound FX\""), (About, "\"Rate this Game\""), (Stats, "\"Reset Game\"") })
        {
            Assert.Contains("sound buttonClick", Game.Do(button, "run 0.1"));
            Assert.Contains(shows, Game.Drawn);
            Game.Do(Back, "run 0.1");
            Assert.Contains("\"Play Game\"", Game.Drawn);
        }
        Game.Do(PlayGame, "run 0.1");
        Assert.Contains("label \"Select Level\"", Game.Drawn);
    }

    [Fact]
    public void LevelSelectShowsLevelImagesAndChangesPageByArrowsAndSwipes()
    {
        Game.ToMainMenu(() => PlayerPrefs.SetInt("unlockedLevelCount", 3));
        Game.Do(PlayGame, "run 0.5");
        // Slot 2 shows the texture named "4", so the slot number and the image name differ; the
        // slot test later loads "level4" from this same slot.
        Assert.Equal("4", GameObject.Find("levelThumbs/2/thumb").renderer.material.mainTexture.name);
        // Eight page dots are drawn, one per page; 64 unlocked levels reach page 8 further down.
        Assert.Equal(8, StandIn.Drawn.Count(l => l.StartsWith("texture bottomDot_n")));
        Assert.Equal("1", Page);
        Assert.Equal(0, GameObject.Find("levelThumbs").transform.position.x, 1);
        Game.Do(RightArrow, "run 2");
        Assert.Equal("2", Page);
        // Each page shifts the thumbnail row by 30 units, so page 2 sits at -30 once the 2 s run
        // has let it settle.
        Assert.Equal(-30, GameObject.Find("levelThumbs").transform.position.x, 1);
        // A right-to-left swipe moves forward a page, here from 2 to 3.
        Game.Do("swipe 800 300 300 300", "run 0.1");
        Assert.Equal("3", Page);
        // The left-to-right swipe goes back to page 2, and the left arrow then goes to page 1.
        Game.Do("swipe 300 300 800 300", "run 1", LeftArrow, "run 0.1");
        Assert.Equal("1", Page);
        Game.Do("key Escape", "run 0.1");
        Assert.Contains("\"Play Game\"", Game.Drawn);
        // After leaving the level select, the thumbnail row is at 30 rather than at page 1's 0.
        Assert.Equal(30, GameObject.Find("levelThumbs").transform.position.x);
    }

    [Fact]
    public void PagesStopAtTheFirstAndTheLast()
    {
        Game.ToMainMenu();
        // On page 1 a backward swipe changes nothing, and the left arrow is not drawn at all.
        Game.Do(PlayGame, "run 0.5", "swipe 300 300 800 300", "run 0.1");
        Assert.Equal("1", Page);
        Assert.DoesNotContain(StandIn.Drawn, l => l.StartsWith("button [leftArrowBtn_n]"));
        Game.ToMainMenu(() => PlayerPrefs.SetInt("unlockedLevelCount", 64));
        Game.Do(PlayGame, "run 0.5", "swipe 800 300 300 300", "run 0.1");
        Assert.Equal("8", Page);
        Assert.DoesNotContain(StandIn.Drawn, l => l.StartsWith("button [rightArrowBtn_n]"));
    }

    [Fact]
    public void TappingASlotShowsItsLevelInfoAndPlayLoadsItsLevel()
    {
        Game.ToMainMenu(() =>
        {
            PlayerPrefs.SetInt("unlockedLevelCount", 1);
            // The times array holds 65 entries, and index 1 belongs to slot 2, so only that slot
            // shows a best time of 12.5 s.
            PlayerPrefsX.SetFloatArray("playerTimeArray", Enumerable.Range(0, 65).Select(i => i == 1 ? 12.5f : 0).ToArray());
        });
        Game.Do(PlayGame, "run 0.5");
        Game.TapSlot(2);
        foreach (var shown in new[] { "label \"Level: 2\"", "texture 4 ", "texture 3 ", "label \"12.5 s\"", "label \"14.31 s\"", "button [playLevelBtn_n]" })
            Assert.Contains(shown, Game.Drawn);
        // From slot 2 the left arrow shows the info for level 1.
        Game.Do(LeftArrow, "run 0.1");
        Assert.Contains("label \"Level: 1\"", Game.Drawn);
        Game.Do("key Escape", "run 0.1");
        Assert.Contains("label \"Select Level\"", Game.Drawn);
        // A tap whose finger moves a little still opens the slot, and the page stays put after.
        Game.Do("swipe 220 128 225 128", "run 0.1", "key Escape", "run 2");
        // The slightly moved tap did not scroll the row, which is still at page 1's offset.
        Assert.Equal(0, GameObject.Find("levelThumbs").transform.position.x, 1);
        Game.TapSlot(2);
        Assert.Contains("load level4", Game.Do("tap 865 457", "run 0.1"));
        // Slot 2 loads "level4" and sets curLevel to 1.
        Assert.Equal(1, ballScript.curLevel);
    }

    [Fact]
    public void SlotsUpToTheUnlockedCountAreOpenAndPlayable()
    {
        Game.ToMainMenu(() => PlayerPrefs.SetInt("unlockedLevelCount", 3));
        // With an unlocked count of 3, slot 4 is still open and slot 5 is the first locked one.
        Assert.False(LockShown(4));
        Assert.True(LockShown(5));
        Game.Do(PlayGame, "run 0.5");
        Game.TapSlot(4);
        Assert.Contains("button [playLevelBtn_n]", Game.Drawn);
        Game.Do(RightArrow, "run 0.1");
        Assert.Contains("label \"Level: 5\"", Game.Drawn);
        // A locked level shows a prompt texture in place of its stats, and its play button loads
        // nothing.
        Assert.Contains("texture unlockPrevLevelsText", Game.Drawn);
        Assert.DoesNotContain("load", Game.Do("tap 865 457", "run 0.1"));
    }

    [Theory]
    [InlineData(0f, "0")]
    [InlineData(5.93f, "3")]
    [InlineData(10.93f, "2")]
    [InlineData(10.94f, "1")]
    public void StarsCompareTheBestTimeWithTheGoldTime(float best, string stars)
    {
        // Every level gets the same best time, so slot 1 shows the star count for that value. A
        // time of 0 gives no stars, and 10.93 against 10.94 marks the two-star to one-star
        // boundary.
        Game.ToMainMenu(() => PlayerPrefsX.SetFloatArray("playerTimeArray", Enumerable.Repeat(best, 65).ToArray()));
        Game.Do(PlayGame, "run 0.5");
        Game.TapSlot(1);
        Assert.Contains($"texture {stars} 104,196", Game.Drawn);
    }

    [Fact]
    public void SettingsAreStoredAndReadBackAtTheNextStart()
    {
        // A fresh random folder keeps this preferences file apart from other runs; it is deleted
        // at the end.
        var prefs = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName(), "prefs.json");
        Game.ToMainMenu(prefs: prefs);
        // The taps choose the football, save the tilt as calibration, move the sensitivity slider
        // and toggle sound and tilt view, as the asserts below read back.
        Game.Do(Settings, "tap 180 240", "tilt 0.2 -0.1", "tap 807 250", "swipe 800 385 1100 385", "tap 272 483", "tap 926 483", "run 0.1");
        Assert.Contains("label \"Soccer Ball\"", Game.Drawn);
        Assert.Contains("label \"150\"", Game.Drawn);
        // Sound effects are now off, so Back plays no click.
        Assert.DoesNotContain("sound", Game.Do(Back));
        Assert.Contains("quit", Game.Do("key Escape"));
        Program.End();
        // A start without the file keeps the default ball, which shows the choices were stored
        // only in that file.
        Game.ToMainMenu();
        Assert.NotEqual(BALL_TYPE.FOOTBALL, ballScript.ballType);
        Game.ToMainMenu(prefs: prefs);
        Assert.Equal((BALL_TYPE.FOOTBALL, 0.2f, -0.1f, false, true),
            (ballScript.ballType, mainMenu.calibration.x, mainMenu.calibration.y, mainMenu.soundFxEnabled, mainMenu.tiltViewEnabled));
        // The slider label "150" is stored as a sensitivity of 1.5.
        Assert.Equal(1.5f, mainMenu.sensitivity, 4);
        Game.Do(Settings, "tap 993 250");
        // A default of 1 would show a missing key; 0 shows calibration was reset and stored.
        Assert.Equal(0f, PlayerPrefs.GetFloat("calibration_x", 1));
        Directory.Delete(Path.GetDirectoryName(prefs), true);
    }

    [Fact]
    public void AboutShowsVersionAndCreditsAndOpensTheLinks()
    {
        Game.ToMainMenu();
        Game.Do(About, "run 0.1");
        Assert.Contains("label \"v 1.0.0\\nCopyright © NorthwindGames", Game.Drawn);
        Assert.Contains("Go to NorthwindGames Website", Game.Drawn);
        Assert.Contains("open URL http://www.northwindgames.example/", Game.Do("tap 760 455"));
        Assert.Contains("open URL market://details?id=com.northwindgames.LabyrinthGame", Game.Do("tap 800 580"));
    }

    [Fact]
    public void StatsShowTimeAndFallsAndResetGameClearsThemOnceConfirmed()
    {
        Game.ToMainMenu(() =>
        {
            PlayerPrefs.SetInt("totalTimePlayed", 3725);
            PlayerPrefs.SetInt("holeFallVal", 4);
            PlayerPrefs.SetInt("waterFallVal", 2);
        });
        Game.Do(Stats, "run 0.1");
        // 3725 s is 1 h (3600) plus 2 m (120) plus 5 s.
        foreach (var shown in new[] { "\"1 h 2 m 5 s\"", "\"4 times\"", "\"2 times\"" }) Assert.Contains(shown, Game.Drawn);
        Game.Do("tap 780 456", Cancel, "run 0.1");
        Assert.Contains("\"4 times\"", Game.Drawn);
        Game.Do("tap 780 456", "run 0.1");
        Assert.Contains("All your progress and settings will be reset.", Game.Drawn);
        Game.Do(Yes, "run 0.1");
        // After the reset the best time shows "--", and both fall counters show "0 times".
        Assert.Contains("label \"--\"", Game.Drawn);
        Assert.Equal(2, StandIn.Drawn.Count(l => l.Contains("\"0 times\"")));
    }

    [Fact]
    public void ResetGameClearsTheStoredProgressAndSettingsButOnlyTheCountersInMemory()
    {
        Game.ToMainMenu(() =>
        {
            PlayerPrefs.SetInt("unlockedLevelCount", 7);
            PlayerPrefs.SetFloat("sensitivity", 0.5f);
            PlayerPrefsX.SetFloatArray("playerTimeArray", new float[65]);
            PlayerPrefs.SetInt("holeFallVal", 4);
        });
        Game.Do(Stats, "tap 780 456", Yes, "run 0.1");
        Assert.False(PlayerPrefs.HasKey("unlockedLevelCount") || PlayerPrefs.HasKey("sensitivity") || PlayerPrefs.HasKey("playerTimeArray"));
        // The fall counter is cleared both in storage and in memory.
        Assert.Equal((0, 0), (PlayerPrefs.GetInt("holeFallVal", -1), mainMenu.holeFallVal));
        // The in-memory unlocked count and sensitivity keep their old values even though their
        // stored keys are gone.
        Assert.Equal((7, 0.5f), (mainMenu.unlockedLevelCount, mainMenu.sensitivity));
    }

    [Fact]
    public void RatePromptOpensTheStoreOnYesAndRecordsItForThisVersion()
    {
        // Seeding Random makes the rate prompt appear when the main menu starts.
        int seed = Game.SeedThatPromptsToRate();
        Game.ToMainMenu(() => Random.seed = seed);
        Assert.Contains("If you like Labyrinth Game", Game.Drawn);
        Assert.DoesNotContain("\"Play Game\"", Game.Drawn);
        Assert.Contains("open URL market://details?id=com.northwindgames.LabyrinthGame", Game.Do(Yes, "run 0.1"));
        // The rated flag's key includes the version string.
        Assert.Equal(1, PlayerPrefs.GetInt("userRated1.0.0", 0));
        Assert.Contains("\"Play Game\"", Game.Drawn);
    }

    [Fact]
    public void RatePromptClosesOnCancelOrEscapeAndIsNotShownOnceRated()
    {
        int seed = Game.SeedThatPromptsToRate();
        Game.ToMainMenu(() => Random.seed = seed);
        Assert.DoesNotContain("open URL", Game.Do(Cancel, "run 0.1"));
        Assert.Contains("\"Play Game\"", Game.Drawn);
        Random.seed = seed;
        // Re-seeding and reloading the scene brings the prompt back for the Escape check.
        Application.LoadLevel("mainMenu");
        Game.Do("run 0.1");
        Assert.Contains("If you like Labyrinth Game", Game.Drawn);
        // Escape only closes the prompt; it does not quit.
        Assert.DoesNotContain("quit", Game.Do("key Escape", "run 0.1"));
        Assert.Contains("\"Play Game\"", Game.Drawn);
        // Once the flag is set, the same seed no longer shows the prompt.
        PlayerPrefs.SetInt("userRated1.0.0", 1);
        Random.seed = seed;
        Application.LoadLevel("mainMenu");
        Game.Do("run 0.1");
        Assert.DoesNotContain("If you like Labyrinth Game", Game.Drawn);
    }
}
