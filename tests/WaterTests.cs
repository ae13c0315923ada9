/*
 * Checks the water stock: it is seeded on Start unless Load ran first, each change is logged and
 * labelled, a stock pushed below zero ends the game, and it is flagged critical under a threshold
 * once logic has initialised.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WaterTests : SceneTest {
    [Fact]
    public void StartSeedsTheStockUnlessLoadSetIt () {
        Start();
        Assert.Equal(50, _scene.Water.Value);
        Assert.Equal("[9E393A]Water supplies +50: [9E393A]50[9E393A] left", EffectsLog.Get().Entries[0]);

        Dispose();
        _scene = new CampScene();
        _scene.Root.SetActive(true);
        // Load runs after activation but before the first frame, so Start keeps 20 instead of
        // seeding 50.
        _scene.Water.Load(20);
        Engine.PlayFrame();
        Assert.Equal(20, _scene.Water.Value);
    }

    [Fact]
    public void AChangeIsLoggedQueuedAndShown () {
        Start();
        _scene.Water.Value = 45;
        Assert.Equal("[9E393A]Water supplies -5: [9E393A]45[9E393A] left", EffectsLog.Get().Entries.Last());
        Assert.Equal("[9E393A]Water supplies -5: [9E393A]45[9E393A] left", EffectsLog.Get().LogLbl.text.Split('\n')[1]);
        Assert.Equal(-5, EffectsLog.Get().DynamicLogEntries.Last().Offset);
        Assert.Equal("Water supplies: 45", _scene.Water.WaterSuppliesLbl.text);
        Assert.False(_scene.Logic.GameIsOver);
    }

    [Fact]
    public void AStockPushedBelowZeroEndsTheGame () {
        Start();
        _scene.Water.Value = -10;
        // A value below zero is stored as −1, logs the loss line and sets GameIsOver.
        Assert.Equal(-1, _scene.Water.Value);
        Assert.Equal("[b][FF0000]No more water: the camp is lost[9E393A][/b]", EffectsLog.Get().Entries.Last());
        Assert.True(_scene.Logic.GameIsOver);
    }

    [Fact]
    public void TheStockIsCriticalUnderTwoPerLivingCharacterOnceLogicIsInited () {
        _scene.Root.SetActive(true);
        _scene.Water.Load(5);
        // Before the first frame the flag is false; after it, 5 is critical and 6 is not, so in
        // this scene the threshold sits at 6.
        Assert.False(_scene.Water._IsUnderCriticalThreshold);
        Engine.PlayFrame();
        Assert.True(_scene.Water._IsUnderCriticalThreshold);
        _scene.Water.Value = 6;
        Assert.False(_scene.Water._IsUnderCriticalThreshold);
        _scene.Water.Value = 4;
        // Under the threshold, the remaining amount in the log line gets a different colour tag
        // than in the earlier lines.
        Assert.Equal("[9E393A]Water supplies -2: [FF0000]4[9E393A] left", EffectsLog.Get().Entries.Last());
    }
}
