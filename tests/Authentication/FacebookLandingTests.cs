using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests.Authentication
{
    /// <summary>
    /// Logging in with Facebook from the landing screen (LandingPresenter over LoginWithFacebook as the start wires
    /// them), as the Player runs the game against the game server stand-in: the sign-in stand-in's account becomes a
    /// new player of the server, who lands home under the account's name and is still logged in on the next run.
    /// </summary>
    public class FacebookLandingTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void TheFacebookButtonLogsANewPlayerInUnderTheAccountsName()
        {
            var screen = game.Run("frames 60", "wait", "click Canvas/LandingScreen(Clone)/facebookLogInButton",
                "frames 10", "wait", "frames 30", "list");
            var next = game.Run("frames 60", "wait", "list");

            var name = Regex.Match(screen, "userLevelWidget/userName \"(Player \\d{6})\"");
            Assert.True(name.Success, screen);
            Assert.Contains("userLevelWidget/userName \"" + name.Groups[1].Value + "\"", next);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
