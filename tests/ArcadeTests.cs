using Xunit;

public class ArcadeTests
{
    static string[] Warp(string at)
    {
        return Play.Console("warp " + at);
    }

    [Fact]
    public void StartListsRunAndScoreTextsShowOnlyInAnArcade()
    {
        string output = Play.Game(new[] { "look WelcomeSign", "look Scaffolding", "look Score", "look Countdown" }.Then(Warp("40,14")).Then("wait 2", "look Player", "hold LeftArrow 60", "look Arcade1", "look Score", "look Countdown"));
        // An expected string may hold several lines joined by \n, so it also checks that those
        // lines were written in that order.
        Assert.Contains("WelcomeSign: active", output);
        Assert.Contains("Scaffolding: inactive", output);
        // Before the warp both texts are inactive and Score's text is still empty.
        Assert.Contains("Score: inactive at (0.00, 0.00, 0.00), text \"\"\nCountdown: inactive", output);
        Assert.Contains("Score: Score: 0 / Highscore: 0\nCountdown: 20\nPlayer: active at (40.00, 0.50, 21.00)", output);
        // After holding LeftArrow for 60 frames, Arcade1 and both texts are inactive. Score still
        // shows the last text it was given.
        Assert.Contains("Arcade1: inactive at (40.00, 0.00, 20.00)\nScore: inactive at (0.00, 0.00, 0.00), text \"Score: 0 / Highscore: 0\"\nCountdown: inactive", output);
    }

    [Fact]
    public void RescueAFrogHitsScoresAndRewardsTheFirstHighScore()
    {
        string output = Play.Game(Warp("40,14").Then("wait 2", "hold DownArrow 3", "hold UpArrow 20", "wait 400", "look Player").Then(Warp("42,28")).Then(Warp("42,19")).Then("wait 1000", "look Reward1"));
        Assert.Contains("sound: start\nCountdown: 19", output);
        Assert.Contains("sound: hit", output);
        Assert.Contains("Player: active at (40.00, 0.50, 21.00)", output);
        // The score line follows the score sound directly, and Highscore has not moved yet.
        Assert.Contains("sound: score\nScore: Score: 1 / Highscore: 0", output);
        // Highscore catches up with Score only in the lines where Countdown reads 0.
        Assert.Contains("Score: Score: 1 / Highscore: 1\nCountdown: 0\nReward1: active", output);
    }

    [Fact]
    public void StartButtonFootprintTimeUpAndTheRewardOnlyOnce()
    {
        string output = Play.Game(Warp("40,14").Then("wait 2", "hold DownArrow 2", "look Player", "hold DownArrow 1").Then(Warp("44,28")).Then(Warp("44,19")).Then("wait 1000").Then(Warp("44,14")).Then(Warp("40,21")).Then("hold DownArrow 3", "wait 1000", "look Score").Then(Warp("40,21")).Then("hold DownArrow 3").Then(Warp("42,28")).Then(Warp("42,19")).Then("wait 1").Then(Warp("40,28")).Then(Warp("40,19")).Then("wait 1000", "look Reward1"));
        Assert.Contains("Player: active at (40.00, 0.50, 20.80)\nsound: start", output);
        Assert.Contains("Score: Score: 1 / Highscore: 1\nCountdown: 0\nsound: pickup", output);
        Assert.Contains("Score: active at (0.00, 0.00, 0.00), text \"Score: 0 / Highscore: 1\"", output);
        // A second, higher high score leaves Reward1 inactive, since the reward was already picked
        // up earlier in this run.
        Assert.Contains("Score: Score: 2 / Highscore: 2\nCountdown: 0\nReward1: inactive", output);
    }

    [Fact]
    public void WhackAColleagueScoresByStandingOnOne()
    {
        string output = Play.Game(Warp("60,14").Then("wait 2", "hold DownArrow 3", "wait 100", "look Colleague(Clone)").Then(Warp("56,16.5")).Then("look Colleague(Clone)", "wait 1000", "look Reward2"));
        Assert.Contains("sound: start", output);
        Assert.Contains("Colleague(Clone): active at (56.00, 0.60, 16.50)", output);
        Assert.Contains("sound: hit\nno Colleague(Clone)", output);
        Assert.Contains("Score: Score: 2 / Highscore: 2\nCountdown: 0\nReward2: active", output);
    }

    [Fact]
    public void BlockRevolutionScoresRaisedNotesAndDropsMissedOnes()
    {
        string output = Play.Game(Warp("80,14").Then("wait 2", "hold DownArrow 3", "wait 200", "look Score", "wait 30", "look Score", "wait 130", "wait 300", "hold DownArrow 3", "wait 600", "look NotePusher"));
        Assert.Contains("sound: start", output);
        Assert.Contains("text \"Score: 0 / Highscore: 0\"", output);
        Assert.Contains("text \"Score: 100 / Highscore: 0\"\nsound: hit", output);
        Assert.Contains("Score: Score: 200 / Highscore: 200\nCountdown: 0\nsound: start\nScore: Score: 0 / Highscore: 200", output);
        // EndsWith checks that the NotePusher look is the last line, and every line ends in \n.
        Assert.EndsWith("Score: Score: 200 / Highscore: 200\nCountdown: 0\nNotePusher: inactive at (0.00, 0.00, -20.00)\n", output);
    }
}
