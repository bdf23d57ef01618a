/*
 * Cancels the real-time match request of the user's clan, taking the clan id from the user clan
 * repository.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.MatchRequests;
using Commons.Extensions;
using UniRx;
using static Commons.Extensions.ListExtensions;

namespace Almenix.Core.Actions.MatchRequests
{
    public class CancelRealTimeMatchRequest
    {
        private readonly MatchRequestService matchRequestService;
        
        private readonly UserClanRepository userClanRepository;

        public CancelRealTimeMatchRequest(MatchRequestService matchRequestService,
                                          UserClanRepository userClanRepository)
        {
            this.matchRequestService = matchRequestService;
            this.userClanRepository = userClanRepository;
        }
   
        /// <summary>
        /// If the repository emits no clan, SwitchIfEmpty turns the empty stream into an
        /// InvalidOperationException. Subscribers then get an error instead of a completion with no
        /// cancel sent.
        /// </summary>
        public IObservable<Unit> Execute()
        {
            return userClanRepository.Get()
                                     .Select(clan => clan.Id)
                                     .SwitchIfEmpty(ThrowUserDoesNotBelongToAClan)
                                     .SelectMany(id => matchRequestService.CancelMatchRequest(id));
        }


        /// <summary>
        /// Typed as a string stream so it can stand in for the clan id inside the chain.
        /// </summary>
        private static IObservable<string> ThrowUserDoesNotBelongToAClan()
        {
            return Observable.Throw<string>(new InvalidOperationException("User cant request a battle because it does not belong to any clan"));
        }
    }
}
