/*
 * Fetches the users' ranking list from the clan service and passes that observable through as is.
 * Any ordering or paging is up to ClanService.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans.Rankings;
using Almenix.Core.Domain.Clans.Service;
using UniRx;

namespace Almenix.Core.Actions.Users
{
    public class GetPlayersRanking
    {
        private readonly ClanService clanService;

        public GetPlayersRanking(ClanService clanService)
        {
            this.clanService = clanService;
        }

        public IObservable<IList<UserRanking>> Execute()
        {
            return clanService.GetUsersRanking();
        }
    }
}
