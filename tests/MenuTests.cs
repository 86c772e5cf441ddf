using Xunit;

public class MenuTests
{
    [Fact]
    public void SplashGivesWayToTheMenuOnAKey()
    {
        string output = Play.Run("wait 10", "look Logo", "press Space");
        // Only the text before the Logo look is checked, so the menu must not load before that
        // point.
        Assert.DoesNotContain("scene: Menu", output.Split("Logo:")[0]);
        // After 10 frames the logo alpha is in the 0.2 range.
        Assert.Matches(@"Logo: active .* RGBA\(1.000, 1.000, 1.000, 0.2\d\d\)", output);
        Assert.Contains("scene: Menu", output);
    }

    [Fact]
    public void SplashGivesWayToTheMenuAfterFiveSecondsAlone()
    {
        // Five seconds falls between 240 and 260 frames: 250 frames at 0.02 s each.
        Assert.DoesNotContain("scene: Menu", Play.Run("wait 240"));
        Assert.Contains("scene: Menu", Play.Run("wait 260"));
    }

    [Fact]
    public void MenuReachesOptionsAndNewGame()
    {
        // Two DownArrows reach Options, and two UpArrows go back to New game, which loads through
        // the Loading scene.
        string output = Play.Run("press Space", "press DownArrow", "press DownArrow", "press Return", "press UpArrow", "press UpArrow", "press Return");
        Assert.Contains("log: Options :D!", output);
        Assert.Contains("scene: Loading\nscene: Game", output);
    }

    [Fact]
    public void MenuWrapsBothWaysAndQuits()
    {
        // UpArrow from the first entry wraps to Quit. Escape on the menu also quits.
        Assert.EndsWith("quit\n", Play.Run("press Space", "press UpArrow", "press Return", "look Menu"));
        string wrapped = Play.Run("press Space", "press UpArrow", "press DownArrow", "press DownArrow", "press Return");
        Assert.Contains("scene: Loading", wrapped);
        Assert.EndsWith("quit\n", Play.Run("press Space", "press Escape", "look Menu"));
    }

    [Fact]
    public void MenuFrogSlidesInAfterTwoSecondsAndThePortraitAfterThree()
    {
        // At 95 frames, 1.9 s, the frog is still off screen at x 900. By 115 frames it has slid to
        // about x 300. The portrait alpha is 0 at 115 frames and above 0.1 by 175.
        string output = Play.Run("press Space", "wait 95", "look Frog", "wait 20", "look Frog", "look MrKorokovPortrait", "wait 60", "look MrKorokovPortrait");
        Assert.Contains("Frog: active at (900.00, -100.00, 0.00)", output);
        Assert.Matches(@"Frog: active at \(30\d\.", output);
        Assert.Contains("MrKorokovPortrait: active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 0.000)", output);
        Assert.Matches(@"MrKorokovPortrait: .*, 0\.[1-9]\d\d\)", output);
    }

    [Fact]
    public void CreditsGoBackToTheMenu()
    {
        // The credits must show for 160 frames before Escape returns to the menu.
        string output = Play.Game(Play.Console("end1").Then("wait 150", "wait 10", "press Escape"));
        Assert.Contains("scene: Credits\nCreditsText: Thanks for playing\nscene: Menu", output);
    }
}
