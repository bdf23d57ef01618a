using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Progress
{
    /// <summary>
    /// The home screen's progress widget as the Player runs the game against the game server stand-in: once home has
    /// refreshed the inventory, the widget shows the player's stage (its collection and the character of the level), and
    /// congratulates a player who reached the stage's points, whose close advances the stage on the server.
    /// </summary>
    public class HomeProgressWidgetTests : IDisposable
    {
        private const string Congratulations = "Canvas/ProgressCongratulationsPopup(Clone)/closeButton";
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void HomeShowsTheCollectionAndCharacterOfThePlayersStage()
        {
            game.Run(PlayerAgainstGameServer.SignUp("pia"));
            var home = game.Run("frames 60", "wait", "frames 30", "list");

            Assert.Contains("progressWidget/collectionName \"TID_collection_01_name\"", home);
            Assert.Contains("progressWidget/characterName \"TID_collection_01_character_01_name\"", home);
        }

        [Fact]
        public void APlayerWhoReachedTheStagesPointsIsCongratulatedAndClosingItAdvancesTheStage()
        {
            game.Run(PlayerAgainstGameServer.SignUp("pio"));
            var player = game.Server.Store.FindByEmail("pio@example.com");
            player.Points = 50;
            player.Level = 5;

            var home = game.Run("frames 60", "wait", "frames 60", "list", "click " + Congratulations, "wait", "frames 30");

            Assert.Contains(Congratulations + " [button]", home);
            Assert.Equal(2, player.ProgressStage);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
