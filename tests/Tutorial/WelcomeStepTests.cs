using System;
using System.Linq;
using Tests.Authentication;
using Xunit;

namespace Tests.Tutorial
{
    /// <summary>
    /// The tutorial's welcome step on home (HomePresenter as the start wires it), as the Player runs the game against
    /// the game server stand-in: a new player's home shows it, its tap opens the new game popup with the popup's own
    /// step, and the next start no longer shows it.
    /// </summary>
    public class WelcomeStepTests : IDisposable
    {
        private const string Continue = "Canvas/TutorialScreen(Clone)/overlay/continueButton";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void ANewPlayersHomeWelcomesOnceAndItsTapOpensTheNewGamePopup()
        {
            var screen = game.Run(PlayerAgainstGameServer.SignUp("eve").Concat(new[] { "list", "click " + Continue, "frames 30", "list" }).ToArray());
            var next = game.Run("frames 60", "wait", "frames 60", "list");

            var home = screen.Substring(0, screen.LastIndexOf("clicked " + Continue, StringComparison.Ordinal));
            var afterTap = screen.Substring(home.Length);
            Assert.Contains(Continue + " [button]", home);
            Assert.DoesNotContain("Canvas/NewGamePopUp(Clone)", home);
            Assert.Contains("Canvas/NewGamePopUp(Clone)/classicModeButton [button]", afterTap);
            Assert.Contains(Continue + " [button]", afterTap);
            Assert.Contains("Canvas/HomeScreen(Clone)/createGameButton [button]", next);
            Assert.DoesNotContain(Continue, next);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
