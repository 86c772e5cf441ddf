using Xunit;

public class TalkingTests
{
    [Fact]
    public void WalkingIntoATalkerStepsThroughItsLinesAndClosesTheBox()
    {
        // Space does not advance the text, so only the two Returns step the lines, and the second
        // closes the box. Only the x prefix of the walk afterwards is checked.
        string output = Play.Game("hold RightArrow 52", "look Character", "press Return", "look Character", "press Space", "press Return", "look Textbox", "hold RightArrow 3", "look Player");
        Assert.Contains("sound: speak\nText: Oh, hello there\nCharacter: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 1.000) MrKorokov portrait", output);
        Assert.Contains("Text: Could you find me some scissors?", output);
        Assert.Contains("Textbox: inactive", output);
        Assert.Contains("Player: active at (5.40", output);
    }

    [Fact]
    public void ABracketedLineIsThePlayersOwnWithoutItsBrackets()
    {
        // A line in brackets is shown without them, hides the talker's portrait and shows the
        // player's hair.
        string output = Play.Game("hold RightArrow 52", "press Return", "look Character", "look PlayerHair");
        Assert.Contains("Text: Hello, Mr. Korokov\nCharacter: inactive", output);
        Assert.Contains("PlayerHair: active", output);
    }

    [Fact]
    public void ContactRunsTheListsOfATalkerWithoutSecondaryLinesAndTheCollisionListsOfAny()
    {
        // Touching the note runs its lists, which reveal the crisps and hide the cupboard. A plain
        // collision object such as the bell runs its lists without any talk.
        string output = Play.Game(Play.Console("warp -3,-3.2").Then("wait 2", "look Crisps", "look Cupboard", "press Return").Then(Play.Console("warp -6,-3.2")).Then("wait 2", "look Bell", "look Guestbook"));
        Assert.Contains("Text: A note: the crisps are in the cupboard\nCrisps: active", output);
        Assert.Contains("Cupboard: inactive", output);
        Assert.Contains("Text: Welcome\nBell: active", output);
        Assert.Contains("Guestbook: inactive", output);
    }
}
