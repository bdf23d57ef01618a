using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Events
{
    /// <summary>
    /// The home screen's news feed button as the Player runs the game against the game server stand-in: shown as the
    /// local app config's news_feed_enabled says, it opens the news feed screen.
    /// </summary>
    public class HomeNewsFeedButtonTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void HomeShowsTheNewsFeedButtonAndItOpensTheFeed()
        {
            game.Run(PlayerAgainstGameServer.SignUp("nia"));
            var screen = game.Run("frames 60", "wait", "click Canvas/HomeScreen(Clone)/newsFeedButton/button", "wait",
                "frames 60", "list");

            Assert.Contains("clicked Canvas/HomeScreen(Clone)/newsFeedButton/button", screen);
            Assert.Contains("Canvas/NewsFeedScreen(Clone)/closeButton [button]", screen);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
