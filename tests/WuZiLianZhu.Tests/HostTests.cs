/*
 * Checks, through the host's tree dump of a freshly started game, that the waiting mask's goNode
 * child appears only between UIWaitingMask.Show and Hide.
 */
using Xunit;

namespace WuZiLianZhu.Tests
{
    // The first scene as the host loads it.
    public class HostTests
    {
        [Fact]
        public void TheWaitingMaskShowsAndHidesAsTheGameAsks()
        {
            using (Game game = new Game(Game.NewDataFolder()))
            {
                Assert.DoesNotContain("goNode", game.Run("tree uiWaitingMask"));
                Assert.Contains("goNode", game.Run("call UIWaitingMask.Show", "tree uiWaitingMask"));
                Assert.DoesNotContain("goNode", game.Run("call UIWaitingMask.Hide", "tree uiWaitingMask"));
            }
        }
    }
}
