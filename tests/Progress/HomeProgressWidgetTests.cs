using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Progress
{
    /// <summary>
    /// The home screen's progress widget as the Player runs the game against the game server stand-in: once home has
    /// refreshed the inventory, the widget shows the player's stage (its collection and the character of the level).
    /// </summary>
    public class HomeProgressWidgetTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void HomeShowsTheCollectionAndCharacterOfThePlayersStage()
        {
            game.Run(PlayerAgainstGameServer.SignUp("pia"));
            var home = game.Run("frames 60", "wait", "frames 30", "list");

            Assert.Contains("progressWidget/collectionName \"TID_collection_01_name\"", home);
            Assert.Contains("progressWidget/characterName \"TID_collection_01_character_01_name\"", home);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
