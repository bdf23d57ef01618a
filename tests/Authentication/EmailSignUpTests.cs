using System;
using Xunit;

namespace Tests.Authentication
{
    /// <summary>
    /// Signing up by email as the Player runs the game against the game server stand-in: the server answers the log-in
    /// of a new email with an error, the authentication screen offers to create the account, and the new player lands
    /// home under the email's name.
    /// </summary>
    public class EmailSignUpTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void ANewEmailIsOfferedAnAccountAndTheNewPlayerLandsHomeWithTheName()
        {
            var screen = game.Run(PlayerAgainstGameServer.SignUp("ann"));
            var home = game.Run("frames 60", "wait", "list");

            Assert.Contains("Canvas/ModalWidget(Clone)/title \"TID_create_new_account\"", screen);
            Assert.DoesNotContain("\"TID_unknown_error\"", screen);
            Assert.Contains("userLevelWidget/userName \"@ann\"", home);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
