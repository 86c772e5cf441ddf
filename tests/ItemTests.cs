using Xunit;

public class ItemTests
{
    [Fact]
    public void WalkingOverAnItemCollectsItAndTheBagShowsIt()
    {
        // At the default rate 28 frames cover 2.8 units, enough to reach the scissors.
        string output = Play.Game("look Bag", "hold RightArrow 28", "look Scissors", "look Bag", "button Bag", "look ItemIcon(Clone)", "press Tab", "look Textbox");
        Assert.Contains("Bag: inactive", output);
        Assert.Contains("sound: pickup\nScissors: inactive", output);
        Assert.Contains("Bag: active", output);
        Assert.Contains("Text: Sharp scissors, for a haircut\nItemIcon(Clone): active at (0.00, 0.00, 0.00), image RGBA(1.000, 1.000, 1.000, 1.000) scissors icon", output);
        // Tab closes the textbox that clicking the bag opened.
        Assert.Contains("Textbox: inactive", output);
    }

    [Fact]
    public void SelectionWrapsBothWaysAndAClickLeftMovesIt()
    {
        // ItemParent x is -100 times the selected index. With three items, three RightArrows wrap
        // back to 0. One LeftArrow wraps to the last slot, -200, and the click at x 100 lands on
        // slot 1, -100.
        string output = Play.Game(Play.Console("impulse scissors").Then(Play.Console("impulse coffee")).Then(Play.Console("impulse can")).Then("press B", "hold RightArrow 1", "hold RightArrow 1", "hold RightArrow 1", "look ItemParent", "hold LeftArrow 1", "look ItemParent", "click 100 300", "look ItemParent"));
        Assert.Contains("Text: A can\nText: Sharp scissors, for a haircut\nItemParent: active at (0.00, 0.00, 0.00)", output);
        Assert.Contains("Text: A can\nItemParent: active at (-200.00, 0.00, 0.00)", output);
        Assert.Contains("Text: A coffee\nItemParent: active at (-100.00, 0.00, 0.00)", output);
    }

    [Fact]
    public void AnUnknownItemNameIsRefused()
    {
        // The pickup at (3,3.6) carries a name that matches no item. It must speak the refusal and
        // must not add anything, so the bag stays hidden.
        string output = Play.Game(Play.Console("warp 3,3.6").Then("wait 2", "look Bag"));
        Assert.Contains("sound: speak\nText: Invalid item name", output);
        Assert.DoesNotContain("pickup", output);
        Assert.Contains("Bag: inactive", output);
    }

    [Fact]
    public void ScissorsGoToMrKorokovOnlyWithinTwoUnits()
    {
        // At 5.2 units the player meets Mr. Korokov. After backing off 2.5, using the scissors
        // gives the player's own line. Back in range, Use hands them over, and the bag empties and
        // hides.
        string output = Play.Game("hold RightArrow 52", "press Return", "press Return", "press Return", "hold LeftArrow 25", "press I", "press Return", "press Return", "hold RightArrow 25", "press Return", "press Return", "press Return", "press I", "button Use", "look Bag");
        Assert.Contains("Text: I need to find Mr. Korokov", output);
        Assert.Contains("Text: Thank you, these are perfect", output);
        Assert.Contains("Bag: inactive", output);
    }

    [Fact]
    public void PillsMixIntoCoffeeAndPutTheJanitorToSleep()
    {
        // Using the pills with coffee carried mixes them. The janitor then refuses until given the
        // sleepy coffee, which removes the storeroom door and reveals the lockpick.
        string output = Play.Game(Play.Console("impulse sleeping pills").Then(Play.Console("impulse coffee")).Then("press I", "press Return", "press Return").Then(Play.Console("warp -7.3,4")).Then("wait 2", "press Return", "press Return", "press I", "press Return", "look StoreroomDoor", "look Lockpick"));
        Assert.Contains("Text: I've mixed these into the coffee", output);
        Assert.Contains("Text: I'm not opening the storeroom", output);
        Assert.Contains("Text: A sleepy coffee\nsound: speak\nText: Zzz...\nStoreroomDoor: inactive", output);
        Assert.Contains("Lockpick: active", output);
    }

    [Fact]
    public void AnItemUsedWhereNobodyWantsItGetsThePlayersLine()
    {
        // With no handler nearby, the item's own player line is shown.
        string output = Play.Game(Play.Console("impulse sleeping pills").Then("press I", "press Return"));
        Assert.Contains("Text: I'm sure Mr. Korokov wouldn't appreciate me sleeping in his hour of need", output);
    }

    [Fact]
    public void AnActionHandlerTakesOnlyTheItemItSeeks()
    {
        // The door ignores the scissors, so it stays active. Moving the selection to the lockpick
        // and using it removes the door and plays the pickup sound.
        string output = Play.Game(Play.Console("impulse scissors").Then(Play.Console("impulse lockpick")).Then(Play.Console("warp 3,-3.2")).Then("wait 2", "press I", "press Return", "look Door", "press Return", "press I", "hold RightArrow 1", "press Return", "look Door", "press Escape"));
        Assert.Contains("Text: These need to go to Mr. Korokov\nDoor: active", output);
        Assert.Contains("Text: A lockpick\nsound: pickup", output);
        Assert.Contains("Door: inactive", output);
    }

    [Fact]
    public void TakingTheLastItemClosesTheBagAndPlayGoesOn()
    {
        // Handing over the only item must close both bag and textbox without an error. Walking
        // then still works, 5 frames giving 0.5 units.
        string output = Play.Game(Play.Console("impulse can").Then(Play.Console("warp 5.5,-4")).Then("wait 2", "press I", "press Return", "look Textbox", "look Bag", "hold LeftArrow 5", "look Player"));
        Assert.DoesNotContain("error", output);
        Assert.Contains("Textbox: inactive", output);
        Assert.Contains("Bag: inactive", output);
        Assert.Contains("Player: active at (5.00, 0.50, -4.00)", output);
    }
}
