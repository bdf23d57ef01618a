using System;
using Tests.Authentication;
using Xunit;

namespace Tests.Events
{
    /// <summary>
    /// The home screen's news feed button as the Player runs the game against the game server stand-in: shown as the
    /// local app config's news_feed_enabled says, it opens the news feed screen with the cards Braze brings (the stand-in's
    /// data file); the card with a video link opens the YouTube player, whose stop returns to the feed.
    /// </summary>
    public class HomeNewsFeedButtonTests : IDisposable
    {
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void HomeShowsTheNewsFeedButtonAndItOpensTheFeedWhoseVideoCardPlaysInTheYoutubePlayer()
        {
            const string Feed = "Canvas/NewsFeedScreen(Clone)/";
            const string VideoCard = Feed + "container/captionedImageCardViewPrefab(Clone)/";
            game.Run(PlayerAgainstGameServer.SignUp("nia"));
            var screen = game.Run("frames 60", "wait", "click Canvas/HomeScreen(Clone)/newsFeedButton/button", "wait",
                "frames 60", "list", "click " + VideoCard + "clickArea", "frames 30", "list",
                "click Canvas/FullscreenYoutubePlayer(Clone)/stopButton", "frames 30", "list");

            Assert.Contains("clicked Canvas/HomeScreen(Clone)/newsFeedButton/button", screen);
            Assert.Contains(Feed + "container/classicCardPrefab(Clone)/title \"The new season opens\"", screen);
            Assert.Contains(VideoCard + "title \"Watch the season trailer\"", screen);
            var player = screen.IndexOf("Canvas/FullscreenYoutubePlayer(Clone)/stopButton [button]", StringComparison.Ordinal);
            Assert.True(player > screen.IndexOf("clicked " + VideoCard + "clickArea", StringComparison.Ordinal));
            Assert.True(screen.LastIndexOf(VideoCard + "clickArea [button]", StringComparison.Ordinal) > player);
        }

        public void Dispose()
        {
            game.Dispose();
        }
    }
}
