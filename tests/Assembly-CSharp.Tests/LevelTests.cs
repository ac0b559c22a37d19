/*
 * Plays level1 as a player would, through Game's tap, tilt, key and run commands. It checks the
 * ball's Rigidbody, Find results, command output, what is drawn, and values in mainMenu,
 * ballScript and PlayerPrefs. Every test starts with Game.ToLevel, whose optional action runs
 * before the main menu starts. The pause menu's Resume, Restart, Settings and Main Menu are tapped
 * at x 800 and y 170, 270, 370 and 470.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
    // The push of a tilt held for a quarter second, as velocity gained per second along x.
    static void AssertPush(string tilt, float expected)
    {
        Game.Do(tilt);
        float v0 = Game.Ball.velocity.x, t0 = Time.time;
        Game.Do("run 0.25");
        Assert.Equal(expected, (Game.Ball.velocity.x - v0) / (Time.time - t0), System.Math.Abs(expected) * 0.1);
    }

    [Fact]
    public void TiltRollsTheBallAndTheRollingSoundFollowsItsSpeed()
    {
        Game.ToLevel();
        // A positive x tilt pushes toward -x: a tilt of 0.2 must add about 24 of speed per second
        // along -x.
        AssertPush("tilt 0.2 0", -24);
        Assert.Equal(Game.Ball.velocity.magnitude / 50, GameObject.Find("ballRollingSoundObj").audio.volume, 0.015);
    }

    [Fact]
    public void TiltIsClampedToHalfLessTheCalibrationAndScaledByTheSensitivity()
    {
        Game.ToLevel(() =>
        {
            PlayerPrefs.SetFloat("sensitivity", 0.6f);
            PlayerPrefs.SetFloat("calibration_x", 0.1f);
        });
        // Here 0.4 less the calibration 0.1 is 0.3, and 0.3 × 60 = 18. Next, 0.9 less 0.1 is 0.8,
        // held to 0.5, and 0.5 × 60 = 30, so both fit a gain of 60 per unit of tilt at sensitivity
        // 0.6.
        AssertPush("tilt 0.4 0", -18);
        AssertPush("tilt 0.9 0", -30);
    }

    [Theory]
    [InlineData(0, "ball2", false, false, "steelBallCol")]
    [InlineData(1, "ball1", false, false, "ballWallCol")]
    [InlineData(2, "-", true, false, "steelBallCol")]
    [InlineData(3, "ball4-mat", false, true, "ballWallCol")]
    public void TheBallLooksAndSoundsAsTheChosenBall(int selected, string mesh, bool plane, bool trail, string wallSound)
    {
        Game.ToLevel(() => PlayerPrefs.SetInt("selectedBall", selected));
        var inner = GameObject.Find("ball/mesh");
        Assert.Equal(mesh, inner == null ? "-" : inner.renderer.material.mainTexture?.name ?? inner.renderer.material.name);
        Assert.Equal((plane, trail), (GameObject.Find("ball/ballPlane") != null, GameObject.Find("ball/trail") != null));
        Assert.Contains("sound " + wallSound, Game.Do("tilt 0 -0.5", "run 1"));
    }

    [Fact]
    public void CameraTiltsWithTheTiltOnlyWhen3DTiltIsOn()
    {
        Game.ToLevel();
        Game.Do("tilt 0.2 0.3", "run 1");
        Assert.Equal(Quaternion.identity, GameObject.Find("camParent").transform.rotation);
        Game.ToLevel(() => PlayerPrefs.SetInt("tiltViewEnabled", 1));
        Game.Do("tilt 0.2 0.3", "run 1");
        var turned = GameObject.Find("camParent").transform.rotation.eulerAngles;
        // Both angles fit 15 degrees per unit of tilt: 0.3 × 15 = 4.5 about x, and 0.2 × 15 = 3
        // about z with the sign flipped. eulerAngles reports that as 357 because it wraps angles
        // into 0 to 360.
        Assert.Equal((4.5, 357.0), (System.Math.Round(turned.x, 1), System.Math.Round(turned.z, 1)));
    }

    [Fact]
    public void GravityIsStrongAboveTheGroundAndNormalNearIt()
    {
        Game.ToLevel();
        Game.Ball.position = new Vector3(0, 3, 0);
        Game.Do("run 0.05");
        // Just after the ball is raised to y 3, gravity must read exactly -370. Half a second
        // later it must be back to -9.81, and a FOOTBALL raised the same way gets -110.
        Assert.Equal(-370, Physics.gravity.y);
        Game.Do("run 0.5");
        Assert.Equal(-9.81f, Physics.gravity.y);
        ballScript.ballType = BALL_TYPE.FOOTBALL;
        Game.Ball.position = new Vector3(0, 3, 0);
        Game.Do("run 0.05");
        Assert.Equal(-110, Physics.gravity.y);
    }

    [Fact]
    public void RaycastGuardBringsBackABallThatPassedThroughAWall()
    {
        Game.ToLevel();
        Game.Ball.position = new Vector3(9, 0.25f, 5);
        Game.Do("run 0.05");
        // The ball jumps from x 9 to x 13 between two short runs, skipping what lies between, and
        // must end back between 9 and 10.
        Game.Ball.position = new Vector3(13, 0.25f, 5);
        Game.Do("run 0.05");
        Assert.InRange(Game.Ball.position.x, 9, 10);
    }

    [Fact]
    public void ABallRolledIntoACornerRestsThereOnTheFloorAndRollsOut()
    {
        Game.ToLevel();
        Game.Do("tilt -0.5 -0.5", "run 2");
        // Tilting -0.5 on both axes drives the ball toward +x and +z into the corner at (9.75,
        // 0.25, 9.75), where it must sit within 0.01.
        Assert.InRange((Game.Ball.position - new Vector3(9.75f, 0.25f, 9.75f)).magnitude, 0, 0.01);
        Game.Do("tilt 0.3 0.3", "run 0.5");
        Assert.InRange(Game.Ball.position.x, -10, 9);
    }

    [Fact]
    public void TapShowsThePauseButtonWhichOpensThePauseMenuAndTheGameStandsStill()
    {
        Game.ToLevel();
        Game.Do("tap 300 300");
        Assert.Contains("button [pauseBtn_n] 826,200 254x144", Game.Drawn);
        Game.Do("run 2.1");
        Assert.Empty(StandIn.Drawn);
        // The second tap falls inside the pause button drawn at 826,200 with size 254x144, which
        // spans x 826 to 1080 and y 200 to 344. The tilt after it must leave the ball at its spawn
        // point.
        Game.Do("tap 300 300", "tap 950 270", "tilt 0.5 0", "run 1");
        foreach (var shown in new[] { "\"Game Paused [ Level: 1 ]\"", "\"Resume\"", "\"Restart\"", "\"Settings\"", "\"Main Menu\"" })
            Assert.Contains(shown, Game.Drawn);
        Assert.Equal(new Vector3(0, 0.25f, 0), Game.Ball.position);
        Game.Do("tap 800 170", "run 0.2");
        Assert.True(Game.Ball.velocity.x < 0);
        Game.Do("key Escape", "run 1");
        Assert.Contains("\"Resume\"", Game.Drawn);
        Game.Do("key Escape", "pause", "resume", "run 1");
        Assert.Contains("\"Resume\"", Game.Drawn);
        Assert.Contains("load level1", Game.Do("tap 800 270", "run 0.1"));
        Assert.Contains("load mainMenu", Game.Do("key Escape", "run 1", "tap 800 470", "run 0.1"));
    }

    [Fact]
    public void InGameSettingsChangeTiltAndSoundAndStoreTheSensitivityOnBack()
    {
        Game.ToLevel();
        Game.Do("key Escape", "run 1", "tap 800 370", "run 0.1");
        Assert.Contains("label \"Settings\"", Game.Drawn);
        Game.Do("tilt 0.1 0.2", "tap 807 250", "tap 800 385", "tap 272 483", "tap 926 483");
        Assert.Equal((0.1f, 0.2f, true, false), (mainMenu.calibration.x, mainMenu.calibration.y, mainMenu.tiltViewEnabled, mainMenu.soundFxEnabled));
        // Each default differs from the expected value, so a key never stored fails. The
        // sensitivity is only stored once Escape goes back, as the next lines check.
        Assert.Equal((0.2f, 1, 0), (PlayerPrefs.GetFloat("calibration_y", 0), PlayerPrefs.GetInt("tiltViewEnabled", 0), PlayerPrefs.GetInt("soundFxEnabled", 1)));
        Assert.False(PlayerPrefs.HasKey("sensitivity"));
        Game.Do("key Escape", "run 0.1");
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("sensitivity", 0), 4);
        Assert.Contains("\"Resume\"", Game.Drawn);
        Game.Do("tap 800 370", "tap 993 250", "tap 60 580", "run 0.1");
        Assert.Equal(0f, PlayerPrefs.GetFloat("calibration_x", 1));
        Assert.Contains("\"Resume\"", Game.Drawn);
    }

    [Fact]
    public void HazardsSendTheBallBackPowerUpsResizeItAndWallsSound()
    {
        Game.ToLevel();
        // Exactly two ballSmallBig sounds and then hole or hole2, with only whitespace between and
        // nothing else logged.
        Assert.Matches(@"^sound ballSmallBig\s+sound ballSmallBig\s+sound hole2?\s+$", Game.Do("tilt 0.5 0", "run 0.6"));
        Assert.Equal(1, mainMenu.holeFallVal);
        Assert.InRange(Game.Ball.position.x, -0.5f, 0);
        Game.ToLevel();
        Assert.Contains("sound waterSplash", Game.Do("tilt 0 0.5", "run 1", "tilt 0 0"));
        Assert.True(Game.Ball.position.y < 0);
        Game.Do("run 1.5");
        Assert.Equal((1, new Vector3(0, 0.25f, 0)), (mainMenu.waterFallVal, Game.Ball.position));
        Game.Do("tilt -0.5 0.5", "run 0.2");
        Assert.True(Game.Ball.position.x > 1);
        Game.Do("run 0.1");
        Assert.InRange(Game.Ball.position.x, 0, 1);
        Assert.Equal((0, 1), (mainMenu.holeFallVal, mainMenu.waterFallVal));
        Assert.Contains("sound steelBallCol", Game.Do("tilt 0 -0.5", "run 1"));
    }

    [Fact]
    public void FallsAreCountedAndStoredWhenTheGamePauses()
    {
        Game.ToLevel();
        Game.Do("tilt 0.5 0", "run 0.6", "tilt 0 0");
        // The hole fall is counted in memory at once but stored in PlayerPrefs only when the game
        // pauses. The water fall below is stored by Escape.
        Assert.Equal((1, false), (mainMenu.holeFallVal, PlayerPrefs.HasKey("holeFallVal")));
        Game.Do("pause");
        Assert.Equal(1, PlayerPrefs.GetInt("holeFallVal", 0));
        Game.ToLevel();
        Game.Do("tilt 0 0.5", "run 2.1", "key Escape");
        Assert.Equal(1, PlayerPrefs.GetInt("waterFallVal", 0));
    }

    [Fact]
    public void ReachingTheGoalRecordsTheTimesUnlocksTheNextLevelAndShowsTheCompleteMenu()
    {
        Game.ToLevel();
        Game.Do("run 2", "tilt -0.5 0", "run 1.5");
        float time = mainMenu.playerTimeArray[0];
        Assert.InRange(time, 2.5f, 3.5f);
        foreach (var shown in new[] { "\"Level 1 Complete\"", $"label \"{time} s\"", "label \"5.93 s\"", "texture 3 ", "\"Play Again\"", "\"Main Menu\"", "button [nextLevelBtn_n]" })
            Assert.Contains(shown, Game.Drawn);
        Assert.Equal(time, PlayerPrefsX.GetFloatArray("playerTimeArray", 0, 65)[0]);
        // totalTimePlayed holds the run time cut to a whole number, so 2.9 s gives 2.
        Assert.Equal((1, (int)time), (PlayerPrefs.GetInt("unlockedLevelCount", 0), PlayerPrefs.GetInt("totalTimePlayed", 0)));
        Assert.Contains("load level4", Game.Do("tap 970 590", "run 0.1"));
        Assert.Equal(1, ballScript.curLevel);
        Assert.Contains("load level1", Game.Do("key Escape", "run 1", "tap 150 590", "run 0.1"));
        Assert.Equal(0, ballScript.curLevel);
    }

    [Fact]
    public void OnlyAFasterRunReplacesTheBestTime()
    {
        // A stored best of 0.5 is faster than this run and must stay. A best of 100 is slower and
        // must be replaced, both in memory and in PlayerPrefs.
        foreach (var (best, kept) in new[] { (0.5f, true), (100f, false) })
        {
            Game.ToLevel(() => PlayerPrefsX.SetFloatArray("playerTimeArray", Enumerable.Repeat(best, 65).ToArray()));
            Game.Do("tilt -0.5 0", "run 1.5");
            Assert.Equal(kept, mainMenu.playerTimeArray[0] == best);
            Assert.Equal(kept, PlayerPrefsX.GetFloatArray("playerTimeArray", 0, 65)[0] == best);
        }
    }

    [Fact]
    public void OnlyTheLastUnlockedLevelUnlocksTheNext()
    {
        Game.ToLevel(() => PlayerPrefs.SetInt("unlockedLevelCount", 3));
        Game.Do("tilt -0.5 0", "run 1.5");
        Assert.Contains("\"Level 1 Complete\"", Game.Drawn);
        Assert.Equal((3, 3), (mainMenu.unlockedLevelCount, PlayerPrefs.GetInt("unlockedLevelCount", 0)));
    }

    [Fact]
    public void PausingFreezesTimeWhileTheCompleteMenuDoesNot()
    {
        Game.ToLevel();
        Game.Do("key Escape");
        float paused = Time.time;
        Game.Do("run 1");
        Assert.Equal(paused, Time.time);
        Game.Do("tap 800 170", "tilt -0.5 0", "run 1.5", "tilt 0.5 0");
        Assert.Contains("\"Level 1 Complete\"", Game.Drawn);
        float done = Time.time, x = Game.Ball.position.x;
        Game.Do("run 0.5");
        // Once the complete menu shows, time runs on (0.5 s within 0.01), and the 0.5 tilt still
        // moves the ball more than 1 toward -x.
        Assert.Equal(done + 0.5f, Time.time, 0.01);
        Assert.True(Game.Ball.position.x < x - 1);
    }
}
