using Xunit;

public class SceneryTests
{
    [Fact]
    public void NearCharactersWanderInTheirOwnColoursAndAFarOneHides()
    {
        // Each walker's body takes its own colour and only its right-facing peep is active. The
        // figure of the far walker stays hidden at the start.
        string output = Play.Game("wait 1", "look Walker1BodyLeft", "look Walker1PeepRight", "look Walker2BodyLeft", "look FarWalkerFigure", "wait 170", "look Walker1");
        Assert.Contains("Walker1BodyLeft: inactive at (-4.00, 0.50, 8.00), colour RGBA(0.766, 0.555, 0.203, 1.000)", output);
        Assert.Contains("Walker1PeepRight: active at (-4.00, 0.50, 8.00), colour RGBA(0.500, 0.300, 0.200, 1.000)", output);
        Assert.Contains("Walker2BodyLeft: inactive at (4.00, 0.50, 10.00), colour RGBA(0.465, 0.629, 0.469, 1.000)", output);
        Assert.Contains("FarWalkerFigure: inactive", output);
        // After 170 frames Walker1 has wandered half a unit.
        Assert.Contains("Walker1: active at (-4.00, 0.50, 7.50)", output);
    }

    [Fact]
    public void TheFarCharacterShowsOnlyOnceTheTruncatedDistanceIsUnderLodRange()
    {
        // The far figure sits at z 40. The player is 9.5 and then 8.5 units away, and only the
        // second, truncated, falls under the LOD range.
        string output = Play.Game(Play.Console("warp 0,30.5").Then("wait 2", "look FarWalkerFigure").Then(Play.Console("warp 0,31.5")).Then("wait 2", "look FarWalkerFigure"));
        Assert.Contains("FarWalkerFigure: inactive", output);
        Assert.EndsWith("FarWalkerFigure: active at (0.00, 0.50, 40.00)\n", output);
    }

    [Fact]
    public void SceneryTurnsSwaysFlashesFadesAndTheHelicopterCrosses()
    {
        // Press Space then Return reaches the game scene from the splash.
        string output = Play.Run("press Space", "press Return", "look Helicopter", "look Dawn", "wait 24", "look Windmill", "look Buoy", "look Neon", "look Dawn", "wait 152", "look Helicopter", "look Windmill", "look Buoy", "look Neon", "look Dawn");
        Assert.Contains("Helicopter: active at (100.00, 10.00, 25.00)", output);
        Assert.Contains("Dawn: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 1.000)", output);
        // The windmill turns 1.8 degrees a frame: 24 frames give 43.2 and 176 give 316.8.
        Assert.Contains("Windmill: active at (-30.00, 1.00, 30.00), turned (0.00, 43.20, 0.00)", output);
        Assert.Contains("Buoy: active at (-32.00, 1.33, 30.00)", output);
        // The neon alpha and the buoy height oscillate, and the dawn image fades from 1.0 to 0.52
        // in its first 24 frames.
        Assert.Contains("Neon: active at (-36.00, 2.00, 30.00), colour RGBA(1.000, 0.000, 1.000, 0.838)", output);
        Assert.Contains("image RGBA(1.000, 1.000, 1.000, 0.520)", output);
        Assert.Contains("Helicopter: active at (12.20, 10.00, 23.00)", output);
        Assert.Contains("turned (0.00, 316.80, 0.00)", output);
        Assert.Contains("Buoy: active at (-32.00, 0.65, 30.00)", output);
        Assert.Contains("colour RGBA(1.000, 0.000, 1.000, 0.026)", output);
        Assert.Contains("image RGBA(1.000, 1.000, 1.000, -0.020)", output);
    }

    [Fact]
    public void CycleUVStepsAlongThenDown()
    {
        // The billboard UV offset steps by 0.25 every five frames. After 0.75 it wraps to 0 and
        // moves down a row to 0.5.
        string output = Play.Run("press Space", "press Return", "wait 1", "look Billboard", "wait 4", "look Billboard", "wait 5", "look Billboard", "wait 5", "look Billboard", "wait 5", "look Billboard", "wait 5", "look Billboard");
        Assert.Contains("offset (0.00, 0.00)\nBillboard: active at (-34.00, 2.00, 30.00), colour RGBA(1.000, 1.000, 1.000, 1.000) offset (0.25, 0.00)\nBillboard: active at (-34.00, 2.00, 30.00), colour RGBA(1.000, 1.000, 1.000, 1.000) offset (0.50, 0.00)", output);
        Assert.EndsWith("offset (0.75, 0.00)\nBillboard: active at (-34.00, 2.00, 30.00), colour RGBA(1.000, 1.000, 1.000, 1.000) offset (0.00, 0.50)\n", output);
    }

    [Fact]
    public void AFallerFallsAndRemovesItselfAfterItsFuse()
    {
        // The leaf falls 0.01 per frame: 4.76 at 24 frames, 4.49 at 51. Its fuse ends at 52 frames
        // and it destroys itself.
        string output = Play.Run("press Space", "press Return", "wait 24", "look Leaf", "wait 27", "look Leaf", "wait 1", "look Leaf");
        Assert.Contains("Leaf: active at (-38.00, 4.76, 30.00)", output);
        Assert.Contains("Leaf: active at (-38.00, 4.49, 30.00)", output);
        Assert.EndsWith("no Leaf\n", output);
    }
}
