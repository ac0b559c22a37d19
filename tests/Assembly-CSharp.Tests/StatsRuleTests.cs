using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class StatsRuleTests
{
    [Theory]
    [InlineData(3725, "1 h 2 m 5 s")]
    [InlineData(3600, "1 h ")]
    [InlineData(0, "")]
    public void FormatTimeLeavesOutPartsThatAreZero(int seconds, string shown)
    {
        Assert.Equal(shown, mainMenu.formatTime(seconds));
    }
}
