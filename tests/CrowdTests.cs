using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

public class CrowdTests
{
    /// <summary>
    /// Warping next to the crowd starts its scene after two frames. The Return dismisses the first
    /// line.
    /// </summary>
    static readonly string[] crowd = Play.Console("warp -19.2,0").Then("wait 2", "press Return");

    [Fact]
    public void TheCrowdBeatsThePlayerNineTimesThenTheCowsTalkAndThePlayerWalksAgain()
    {
        string output = Play.Game(crowd.Then("hold LeftArrow 10", "look Player", "wait 30", "look PeepBeat", "wait 420", "press Return", "press Return", "press Return", "look Mob", "hold RightArrow 10", "look Player"));
        // The player is moved to (-20,-20) when the crowd appears, and the LeftArrow hold does not
        // shift them.
        Assert.Contains("sound: suck\nText: Uh oh, a crowd\nPlayer: active at (-20.00, 0.50, -20.00)", output);
        Assert.Contains("PeepBeat: active", output);
        // The beating stops after exactly nine blows, and the cows' "Moo!" follows the ninth at
        // once.
        Assert.Equal(9, Regex.Matches(output, "sound: paunch").Count);
        Assert.Contains("sound: paunch\nsound: speak\nText: Moo!", output);
        Assert.Contains("Text: Moooo\nMob: inactive", output);
        Assert.Contains("Player: active at (-19.00, 0.50, -8.00)", output);
    }

    [Fact]
    public void ALongBeatingCountsOnceAndTheCowsComeAtTheFifth()
    {
        // Across 250 frames the cows stay hidden after the first and fourth blows. They appear
        // with the fifth.
        string output = Play.Game(crowd.Then("wait 40", "look Cows", "wait 160", "look Cows", "wait 50", "look Cows"));
        Assert.Contains("sound: paunch\nCows: inactive", output);
        Assert.Contains("sound: paunch\nsound: paunch\nsound: paunch\nCows: inactive", output);
        Assert.EndsWith("sound: paunch\nCows: active at (0.00, 0.00, 0.00)\n", output);
    }

    [Fact]
    public void AtAHundredFramesASecondTheCrowdStillBeatsOnceASecond()
    {
        // At 100 fps, 400 frames are four seconds, so four blows show the beat is timed in
        // seconds, not frames.
        string output = Play.Game(new[] { "fps 100" }.Then(crowd).Then("wait 400"));
        Assert.Equal(4, Regex.Matches(output, "sound: paunch").Count);
    }

    [Fact]
    public void ACowTurnsAtItsBouncer()
    {
        // The cow moves 1.2 units per 15 frames, from -15.9 to -14.7. At the bouncer it reverses,
        // which gives -16.2.
        string output = Play.Game(crowd.Then("wait 250").Then(Enumerable.Repeat(new[] { "wait 15", "look Cow1" }, 4).SelectMany(l => l).ToArray()));
        Assert.Contains("Cow1: active at (-15.90, 0.50, -25.00)", output);
        Assert.Contains("Cow1: active at (-14.70, 0.50, -25.00)", output);
        Assert.Contains("Cow1: active at (-16.20, 0.50, -25.00)", output);
    }
}
