/*
 * These tests cover player movement. Each one feeds a script of input commands to Play.Game and
 * checks lines of the returned text log, which reports positions, activity and scene changes. The
 * tests cover arrow-key movement and the camera that follows, frame-rate independence,
 * click-to-walk with its cursor and dust effect, and how a wall cuts a walk short.
 */
using Xunit;

public class WalkingTests
{
    [Fact]
    public void ArrowsMoveThePlayerAndTheCameraFollows()
    {
        // A holds for 2 frames between the looks. The peep checks then expect the left peep active
        // and the right one inactive.
        string output = Play.Game("hold RightArrow 10", "look Player", "look Main Camera", "hold A 2", "look PlayerPeepLeft", "look PlayerPeepRight", "press Escape");
        Assert.Contains("Player: active at (1.00, 0.50, 0.00)", output);
        // The camera sits at a fixed offset of (0, 5, -8) from the player, who is at (1, 0.5, 0),
        // so it lands at (1, 5.5, -8).
        Assert.Contains("Main Camera: active at (1.00, 5.50, -8.00), turned (32.01, 0.00, 0.00)", output);
        Assert.Contains("PlayerPeepLeft: active at (0.80", output);
        Assert.Contains("PlayerPeepRight: inactive", output);
        // Escape returns to the menu, so the log must end with the Menu scene and its text.
        Assert.EndsWith("scene: Menu\nMenuText: New game / Load game / Options / Quit\n", output);
    }

    [Fact]
    public void AtAHundredFramesASecondTheSpeedIsStillFiveUnitsASecond()
    {
        // At 100 fps, 100 held frames is one second, so 5 units a second takes the player from x 0
        // to x -5.
        string output = Play.Game("fps 100", "hold LeftArrow 100", "look Player");
        Assert.Contains("Player: active at (-5.00, 0.50, 0.00)", output);
    }

    [Fact]
    public void ClickingTheGroundWalksThereBobbingAndStopsOnArrival()
    {
        string output = Play.Game("click 200 300", "wait 12", "look PlayerFigure", "look Poofs", "look Cursor", "wait 80", "look Player", "look Poofs", "look Cursor");
        // At 12 frames the figure's y is 0.60, above the player's usual 0.50. This offset is the
        // bob.
        Assert.Contains("PlayerFigure: active at (-1.37, 0.60, 0.27)", output);
        Assert.Contains("Poofs: active at (-1.37, 0.50, 0.27), playing", output);
        Assert.Contains("Cursor: active at (-3.99, 0.00, 0.80)", output);
        Assert.Contains("Player: active at (-4.02, 0.50, 0.81)", output);
        Assert.Contains("Poofs: active at (-4.02, 0.50, 0.81), stopped", output);
        // Once the player arrives, the cursor is parked at y -10 and the poofs stop.
        Assert.Contains("Cursor: active at (0.00, -10.00, 0.00)", output);
    }

    [Fact]
    public void WalkingIntoAWallStopsFollowingTheCursor()
    {
        string output = Play.Game("click 400 200", "look Cursor", "wait 60", "look Player", "look Cursor");
        Assert.Contains("Cursor: active at (0.00, 0.00, -2.08)", output);
        // The player halts at z -1.20, short of the cursor's z -2.08. The cursor is still parked,
        // so the wall ended the walk rather than leaving it pending.
        Assert.Contains("Player: active at (-0.00, 0.50, -1.20)", output);
        Assert.Contains("Cursor: active at (0.00, -10.00, 0.00)", output);
    }
}
