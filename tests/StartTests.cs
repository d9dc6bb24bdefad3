/*
 * Checks the show command's dump in the captured console output, first at the main menu, then in
 * the hub, where one press right moves the hero from x 6 to 7.
 */
using Xunit;

public class StartTests : HostTest
{
    [Fact]
    public void StartButtonOpensTheHubAndTheArrowMovesTheHero()
    {
        Start("show");
        Assert.Contains("text myLevel: LVL:0", output.ToString());
        Play("click startGameButton", "show", "right", "show");
        var shown = output.ToString();
        Assert.Contains("text floorlevelText: LVL: 0", shown);
        Assert.Contains("text xpPointsText: XP: 0", shown);
        Assert.Contains("text healthText: 100", shown);
        Assert.Contains("text quest1Button: Walk 100 meters(0) | +10 health", shown);
        Assert.Contains("hero: (7, -313)", shown);
    }
}
