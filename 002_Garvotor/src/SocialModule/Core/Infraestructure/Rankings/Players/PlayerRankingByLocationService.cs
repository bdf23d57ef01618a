using System.Collections.Generic;
using System.Linq;
using UniRx;
using DomainRankingItem = UsersRanking.Core.Domain.RankingItem;
using DomainRankingService = UsersRanking.Core.Domain.RankingService;
using PlayersRanking = UsersRanking.Infrastructure.Services.RankingService;
using RankingRow = UsersRanking.Presentation.RankingItem;

namespace SocialModule.Core.Infraestructure.Rankings.Players
{
    /// <summary>
    /// The players' ranking as the ranking screens ask it, by location: the worldwide ranking when
    /// no location is given, else the ranking of the player's country. Scores arrive as text and
    /// are read as numbers (0 when they are not).
    /// </summary>
    public class PlayerRankingByLocationService : DomainRankingService
    {
        private readonly PlayersRanking global;
        private readonly PlayersRanking local;

        public PlayerRankingByLocationService(PlayersRanking global, PlayersRanking local)
        {
            this.global = global;
            this.local = local;
        }

        public IObservable<IList<DomainRankingItem>> GetRanking(string location)
        {
            return (string.IsNullOrEmpty(location) ? global : local).GetRanking()
                .Select(rows => (IList<DomainRankingItem>) rows.Select(ToItem).ToList());
        }

        private static DomainRankingItem ToItem(RankingRow row)
        {
            return new DomainRankingItem(row.Title, row.SubTitle, Score(row.PrimaryScore), Score(row.SecondaryScore), row.Highlight);
        }

        private static long Score(string text)
        {
            long score;
            return long.TryParse(text, out score) ? score : 0;
        }
    }
}
