/*
 * Boots a game on a fresh save and checks that the screen dump shows the title interface, nothing
 * disabled and NEW GAME.
 */
using Xunit;

public class BootTests
{
    [Fact]
    public void FreshSaveShowsTitleScreenWithNewGame()
    {
        using (GameRun run = new GameRun())
        {
            string screen = run.Run("screen");
            Assert.Contains("interface: TitleScreenInterface", screen);
            Assert.DoesNotContain("(not interactable)", screen);
            Assert.Contains("careerText: NEW GAME", screen);
        }
    }
}
