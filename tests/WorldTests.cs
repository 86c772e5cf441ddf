/*
 * These tests cover zone warpers, locked warpers, teleporters, day and night, enders and endings.
 * Most scripts first run a Play.Console command, such as warp to a spot or impulse to give an
 * item, then chain input commands with Then. Assertions often embed "\n" to pin the order of log
 * lines, for example a scene caption printed before the following look result.
 */
using System.Linq;
using Xunit;

public class WorldTests
{
    [Fact]
    public void WalkingOntoAWarperSwitchesZonesAndWalkingBackReturns()
    {
        string output = Play.Game(Play.Console("warp 17,0").Then("hold RightArrow 20", "look Player", "look StreetLamp", "look OfficePlant", "wait 30", "look Scene", "wait 60", "hold RightArrow 35", "look StreetLamp", "look OfficePlant"));
        // The warp caption must come right before the player look, with the street lamp shown as
        // active in the new zone.
        Assert.Contains("SceneText: Out on the street\nPlayer: active at (20.00, 0.50, 0.00)\nStreetLamp: active", output);
        Assert.Contains("OfficePlant: inactive", output);
        Assert.Contains("Scene: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 0.800) street scene", output);
        Assert.Contains("SceneText: Back in the office\nStreetLamp: inactive", output);
        // EndsWith checks that the final look finds the office plant active again after the
        // return.
        Assert.EndsWith("OfficePlant: active at (22.00, 0.50, 3.00)\n", output);
    }

    [Fact]
    public void ALockedWarperPlaysTheLockedSoundUntilItsItemIsCarried()
    {
        string output = Play.Game(Play.Console("warp 20,-3").Then("hold DownArrow 25", "look Player").Then(Play.Console("impulse bolt cutters")).Then("hold UpArrow 10", "hold DownArrow 10", "look Player", "look OfficePlant"));
        // Two locked sounds in a row, then the player held at z -5.5, show the gate refusing entry
        // while the item is not carried.
        Assert.Contains("sound: locked\nsound: locked\nPlayer: active at (20.00, 0.50, -5.50)", output);
        // With the bolt cutters carried, the same approach passes the gate and puts the player at
        // z -6.
        Assert.Contains("SceneText: Through the gate\nPlayer: active at (20.00, 0.50, -6.00)", output);
        Assert.Contains("OfficePlant: inactive", output);
    }

    [Fact]
    public void ATeleporterPutsThePlayerAtItsTarget()
    {
        string output = Play.Game(Play.Console("warp -10,0").Then("hold LeftArrow 15", "look Player"));
        // The player ends at the teleporter's target, (-0.10, 0.5, 12), rather than further left
        // along x.
        Assert.Contains("Player: active at (-0.10, 0.50, 12.00)", output);
    }

    [Fact]
    public void DayAndNightFlipWithRemarksAtTheFourthAndTheThirtySecond()
    {
        string[] flip = { "hold DownArrow 25", "hold UpArrow 25", "press Return" };
        // SelectMany flattens the 32 repeats of the three-step flip into one list of 96 commands,
        // placed after the warp and before the final wait.
        string output = Play.Game(Play.Console("warp 12,-5").Then(Enumerable.Repeat(flip, 32).SelectMany(f => f).ToArray()).Then("wait 60", "look Sun"));
        // The very first flip after the game scene starts must turn day to night.
        Assert.StartsWith("sound: owl\nSceneText: Night falls\n", output.After("scene: Game\n"));
        Assert.Contains("sound: rooster\nsound: speak\nText: Whiling away the hours isn't going to help you know\nSceneText: A new day", output);
        Assert.Contains("Text: Are you hoping to break the sun by doing this?", output);
        Assert.Contains("Text: There, happy now?\nSceneText: After midnight", output);
        // After 32 flips, the sun's angle and bluish light are checked.
        Assert.Contains("Sun: active at (0.00, 20.00, 0.00), turned (50.16, 30.00, 0.00), light RGBA(0.250, 0.250, 0.999, 1.000)", output);
    }

    [Fact]
    public void AnEnderRunsItsListsOnEachEntry()
    {
        string output = Play.Game(Play.Console("warp -12,-5").Then("look EnderLight", "hold DownArrow 25", "look EnderLight", "look EnderSign"));
        // Before the player enters, the ender's light is inactive. Entering turns it on and
        // switches the sign off.
        Assert.Contains("EnderLight: inactive", output);
        Assert.Contains("EnderLight: active", output);
        Assert.Contains("EnderSign: inactive", output);
    }

    [Fact]
    public void AnEndingWaitsItsDelayThenZombifiesFadesToWhiteAndLoadsTheCredits()
    {
        string output = Play.Game(Play.Console("end2").Then("wait 40", "look FadeOut2", "wait 20", "look FadeOut2", "wait 30", "look FadeOut2", "wait 30", "press Space"));
        // At 40 frames the fade is still inactive, because the ending's delay has not yet passed.
        Assert.Contains("FadeOut2: inactive", output);
        Assert.Contains("sound: suck\nSceneText: A hunger for brains\nFadeOut2: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 0.", output);
        // After the credits, Space leads back to the menu.
        Assert.Contains("scene: Credits\nCreditsText: Thanks for playing\nscene: Menu", output);
    }

    [Fact]
    public void TheLighterAtBoss3ReachesTheEndingOnceTheTalkIsOver()
    {
        string output = Play.Game(Play.Console("impulse lighter").Then(Play.Console("warp 16,7.2")).Then("wait 2", "press Return", "press Return", "press I", "press Return", "wait 200", "look FadeOut2", "press Return", "wait 20", "look FadeOut2", "wait 60"));
        Assert.Contains("Text: Argh!\nsound: suck", output);
        // The first fade look shows alpha 0.000 while the talk is still open. Only after the
        // further Return and 20 frames does alpha reach 0.440.
        Assert.Contains("FadeOut2: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 0.000)", output);
        Assert.Contains("FadeOut2: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 0.440)", output);
        Assert.Contains("scene: Credits", output);
    }

    [Fact]
    public void TheLastFireworkInABarrelMovesThePlayerAndARiggedOneCowifies()
    {
        string output = Play.Game(Play.Console("impulse fireworks1").Then(Play.Console("warp 12,7.2")).Then("wait 2", "press Return", "press I", "press Return", "press Return", "wait 60", "look Player"));
        // Using the last firework moves the player to (0, 0.5, 30).
        Assert.Contains("Text: In go the fireworks\nsound: suck\nSceneText: The fireworks light up the sky\nPlayer: active at (0.00, 0.50, 30.00)", output);
        string rigged = Play.Game(Play.Console("impulse lighter").Then(Play.Console("warp 20,7.2")).Then("wait 2", "press Return", "press I", "press Return", "press Return", "wait 60", "look PlayerPants"));
        // The lighter at the barrel at x 20 gives the rigged result. The pants go inactive with a
        // red image.
        Assert.Contains("SceneText: Moo\nPlayerPants: inactive at (0.00, 0.00, 0.00), image RGBA(1.000, 0.000, 0.000, 1.000)", rigged);
    }
}
