using Xunit;

public class ConsoleTests
{
    /// <summary>
    /// Each Play.Console call is a whole console exchange, so three commands run here, with a plain
    /// Return between them. Only "warp here" should produce the invalid-command text.
    /// </summary>
    [Fact]
    public void CommandsCollectAnswerAndRejectABadOne()
    {
        string output = Play.Game(Play.Console("impulse scissors").Then(Play.Console("pos")).Then("press Return").Then(Play.Console("warp here")));
        Assert.Contains("sound: pickup", output);
        Assert.Contains("Text: I'm at (0,0)", output);
        Assert.Contains("Text: Invalid command", output);
    }

    [Fact]
    public void ConsoleDropsALeadingKeyAndKeepsSpacesInTheParameter()
    {
        string output = Play.Game("press Slash", "type /impulse sleeping pills", "press Return", "press I");
        Assert.Contains("sound: pickup", output);
        Assert.Contains("Text: A sleeping pills", output);
        Assert.DoesNotContain("Invalid", output);
    }

    [Fact]
    public void OpenConsoleFreezesWalkingAndABadWarpIsReported()
    {
        // "warp 3;4" uses a semicolon, and that parse throws FormatException. The error is logged
        // and also reported in the textbox. The second Return closes the console, and only the
        // second hold moves the player.
        string output = Play.Game("press BackQuote", "hold RightArrow 5", "look Player", "type warp 3;4", "press Return", "press Return", "hold RightArrow 5", "look Player");
        // Five frames of RightArrow with the console open leave the player at x 0.
        Assert.Contains("Player: active at (0.00, 0.50, 0.00)", output);
        Assert.Contains("error: System.FormatException", output);
        Assert.Contains("Text: Invalid command", output);
        // Five frames after closing give 0.5 units, the usual 0.1 per frame.
        Assert.Contains("Player: active at (0.50, 0.50, 0.00)", output);
    }

    [Fact]
    public void WarpFireworkAndCowify()
    {
        // The firework spawns 0.1 above the player's 0.5 height and rises 5.5 units in 55 frames,
        // or 0.1 per frame. It explodes where it stops and is gone 150 frames later.
        string output = Play.Game(Play.Console("tp 10,-10").Then("look Player").Then(Play.Console("firework")).Then("look Firework(Clone)", "wait 55", "look Firework(Clone)", "look FireworkSprite", "look Explosion", "wait 150", "look Firework(Clone)").Then(Play.Console("cow")).Then("look PlayerPantLeft", "look PlayerPants"));
        Assert.Contains("Player: active at (10.00, 0.50, -10.00)", output);
        Assert.Contains("Firework(Clone): active at (10.00, 0.60, -10.00)", output);
        Assert.Contains("Firework(Clone): active at (10.00, 6.10, -10.00)", output);
        Assert.Contains("FireworkSprite: inactive", output);
        Assert.Contains("Explosion: active at (10.00, 6.10, -10.00), playing", output);
        Assert.Contains("no Firework(Clone)", output);
        Assert.Contains("PlayerPantLeft: inactive at (10.00, 0.50, -10.00), colour RGBA(1.000, 0.000, 0.000, 1.000)", output);
        Assert.Contains("PlayerPants: inactive at (0.00, 0.00, 0.00), image RGBA(1.000, 0.000, 0.000, 1.000)", output);
    }

    [Fact]
    public void ZombifiedPlayerWandersAndCannotSteerUntilPurified()
    {
        // Starting from (10,-10), 100 frames of RightArrow end at x 8, so input is ignored while
        // zombified. After purify, ten frames move the player the normal 1.0 units.
        string output = Play.Game(Play.Console("tp 10,-10").Then(Play.Console("zombie")).Then("hold RightArrow 100", "look Player").Then(Play.Console("purify")).Then("hold RightArrow 10", "look Player"));
        Assert.Contains("Player: active at (8.00, 0.50, -11.00)", output);
        Assert.Contains("Player: active at (9.00, 0.50, -11.00)", output);
    }
}
