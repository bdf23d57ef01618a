/*
 * Supplies GetPlayersRanking through Provider.GetOrInstanciate, with a factory that wires it to
 * ClanProvider's clan service.
 */
using Almenix.Core.Actions.Users;
using Almenix.Infrastructure.Factories;

namespace Almenix.Core.Actions
{
    public static class RankingsProvider
    {
        public static GetPlayersRanking ProvideGetPlayersRanking()
        {
            return Provider.GetOrInstanciate<GetPlayersRanking>(() => new GetPlayersRanking(ClanProvider.ProvideClanService()));
        }
    }
}
