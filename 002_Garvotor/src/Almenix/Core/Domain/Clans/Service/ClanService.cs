/*
 * Asynchronous clan operations, each returning an observable that delivers a result or a
 * completion.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans.Rankings;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Domain.Clans.Service
{
    public interface ClanService
    {
        /// <summary>
        /// Creating yields the resulting clan model, while UpdateClan takes the same request type
        /// but yields only Unit.
        /// </summary>
        IObservable<ClanModel> CreateClan(CreateClanRequest clanRequest);

        IObservable<Unit> UpdateClan(CreateClanRequest clan);

        IObservable<ClanModel> FindUserClan();

        IObservable<ClanModel> FindClanById(string id);

        IObservable<IList<ClanModel>> SearchClan(SearchCondition condition);

        IObservable<Unit> AddClanUser(string clanId);

        IObservable<Unit> RemoveClanUser(string clanId, string targetUserId);

        /// <summary>
        /// The country code is a Maybe, so no country is passed as an empty Maybe.
        /// </summary>
        IObservable<IList<ClanModel>> GetClansRanking(Maybe<string> countryCode);

        IObservable<OnlineUsers> GetOnlineMembers(string clanId);

        IObservable<IList<UserRanking>> GetUsersRanking();
    }
}
