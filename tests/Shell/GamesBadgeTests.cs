using System.Collections.Generic;
using Garvotor.Sylania.GamesScreen.Presentation.Services;
using Xunit;

namespace Tests.Shell
{
    /// <summary>
    /// The games tab's badge: how many games wait for the player, marked new until the games screen shows them.
    /// </summary>
    public class GamesBadgeTests
    {
        [Fact]
        public void GamesInThePlayersTurnAreNewUntilTheGamesScreenShowsThem()
        {
            var badge = new GamesBadgeService();
            var updates = 0;
            badge.OnBadgeUpdate += () => updates++;

            badge.UpdateGamesInMyTurn(new HashSet<long> { 1, 2 });
            Assert.Equal(2, badge.GetGamesInMyTurn());
            Assert.True(badge.HasNewGames());

            badge.MarkGamesAsSeen();
            Assert.False(badge.HasNewGames());

            badge.UpdateGamesInMyTurn(new HashSet<long> { 2 });
            Assert.False(badge.HasNewGames());

            badge.UpdateGamesInMyTurn(new HashSet<long> { 2, 3 });
            Assert.True(badge.HasNewGames());
            Assert.Equal(4, updates);
        }
    }
}
