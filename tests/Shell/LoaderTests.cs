using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The start as the Player runs it against the game server stand-in: the loader scene first (its slider filling, a
    /// loading message), which registers a known player's device for push notifications, then the main scene it loads.
    /// </summary>
    public class LoaderTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void APlayersSecondStartShowsTheLoaderAndRegistersTheDevice()
        {
            game.Run(PlayerAgainstGameServer.SignUp("ann"));
            var player = game.Server.Store.FindByEmail("ann@example.com");
            player.Device = null;

            var screen = game.Run("frames 5", "list", "frames 60", "wait", "frames 30", "list");

            Assert.Matches("Loader/loadingSlider \\[slider 0\\.[1-9]\\d*\\]", screen);
            Assert.Contains("Loader/loadingText \"Loading...\"", screen);
            Assert.Contains("userLevelWidget/userName \"@ann\"", screen);
            Assert.StartsWith("standin-", (string) player.Device["notification_id"]);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
