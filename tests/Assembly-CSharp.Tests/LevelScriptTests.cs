/*
 * Plays level1 from Game.ToLevel with tilt and run commands, then checks its scripted objects. The
 * checks use the logged sound and animation lines, renderer flags, GameObject.Find, static trigger
 * counters and look output.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelScriptTests
{
    /// <summary>
    /// Runs look once per name and keeps the outputs in the same order, so two calls can be
    /// compared index by index.
    /// </summary>
    static string[] Look(params string[] names) => names.Select(n => Program.Command("look " + n)).ToArray();

    [Fact]
    public void SwitchOpensTheDoorAndTheLaserClosesItWhileBoxesAndBallsFillPoolsAndSlots()
    {
        Game.ToLevel();
        var opened = Game.Do("tilt 0 -0.5", "run 1");
        foreach (var line in new[] { "sound doorOpen", "animation doorOpen on door1", "animation buttonAnim on switchButton" })
            Assert.Contains(line, opened);
        Assert.True(GameObject.Find("laser").renderer.enabled);
        // Find skips objects that are not active in the hierarchy, so a deactivated barrier also
        // gives null here.
        Assert.Null(GameObject.Find("barrier"));
        var closed = Game.Do("tilt 0 0.5", "run 1.5");
        foreach (var line in new[] { "sound doorClose", "animation doorClose on door1", "animation doorOpen on anim-ground" })
            Assert.Contains(line, closed);
        Assert.False(GameObject.Find("laser").renderer.enabled);
        Assert.Null(GameObject.Find("electric"));
    }

    [Fact]
    public void CheckpointAndDoorTriggerMoveTheSpawnAndTheFanPushes()
    {
        Game.ToLevel();
        Game.Do("tilt 0.5 -0.5", "run 1");
        Assert.Equal(1, mainMenu.holeFallVal);
        Assert.InRange(ballScript.spawnPoint.x, -3.75f, -2.25f);
        Game.ToLevel();
        Assert.Contains("animation doorOpen2 on door2", Game.Do("tilt -0.5 -0.5", "run 0.5"));
        Assert.InRange(ballScript.spawnPoint.z, 3.25f, 4.75f);
        Game.ToLevel();
        Game.Do("tilt -0.5 0", "run 0.4");
        Assert.True(Game.Ball.velocity.z > 1);
    }

    [Fact]
    public void EachPoolAndSlotCountsOnce()
    {
        Game.ToLevel();
        GameObject.Find("Box2-col").transform.position = new Vector3(20, 0.5f, 2.5f);
        GameObject.Find("rigid_2").transform.position = new Vector3(32, 0.25f, 2.5f);
        // Box2-col and rigid_2 are placed by hand before the tilt. The test then requires that no
        // anim-ground animation is logged and that both counters end at exactly 3.
        Assert.DoesNotContain("anim-ground", Game.Do("tilt 0 0.5", "run 1.5"));
        Assert.Equal((3, 3), (WaterTrigger.triggersEntered, BallCounterTrigger.ballsEntered));
        Assert.NotNull(GameObject.Find("electric"));
    }

    [Fact]
    public void LaserDoorStaysUntilTheSwitchHasTurnedTheLaserOn()
    {
        Game.ToLevel();
        Assert.DoesNotContain("doorClose", Game.Do("tilt 0 0.5", "run 0.5"));
    }

    [Fact]
    public void AnimatedObjectsMoveAndHoldStillWhileTheGameIsPaused()
    {
        var animated = new[] { "pulse", "bizli", "rotator", "scroller" };
        Game.ToLevel();
        var before = Look(animated);
        Game.Do("run 0.5");
        var moved = Look(animated);
        // Pairs each before and after output by index, so every animated object must have changed
        // within half a second.
        Assert.All(animated.Select((_, i) => before[i] != moved[i]), Assert.True);
        Game.Do("key Escape");
        var paused = Look(animated);
        Game.Do("run 1");
        // After Escape, a further second of run must leave every look output unchanged.
        Assert.Equal(paused, Look(animated));
    }
}
