using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Economy
{
    /// <summary>
    /// The out-of-lives popup on home's path (HomePresenter and OutOfLivesPresenter as the start wires them), as the
    /// Player runs the game against the game server stand-in: home prepares the video for a player without lives, so
    /// the popup offers it, and watching it gives a life.
    /// </summary>
    public class OutOfLivesVideoTests : IDisposable
    {
        private const string Video = "Canvas/PopUpOutOfLives(Clone)/videoRewardContent/watchVideoButton";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void APlayerWithoutLivesIsOfferedTheVideoAndWatchingItGivesALife()
        {
            game.Run(PlayerAgainstGameServer.SignUp("lia"));
            var player = game.Server.Store.FindByEmail("lia@example.com");
            player.Inventory["live"] = 0;
            player.LivesRefillFrom = DateTime.UtcNow;

            var screen = game.Run("frames 60", "wait", "frames 30", "click Canvas/HomeScreen(Clone)/createGameButton", "frames 60", "list",
                "click " + Video, "wait", "frames 60");

            Assert.Contains(Video + " [button]", screen);
            Assert.Equal(1, player.Amount("live"));
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
