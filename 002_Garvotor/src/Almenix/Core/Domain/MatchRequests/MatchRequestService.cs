/*
 * Match request commands and event streams: create, cancel and accept take a clan id and return
 * Unit observables, while separate observables deliver created, accepted and cancelled events.
 */
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;

namespace Almenix.Core.Domain.MatchRequests
{
    public interface MatchRequestService
    {
        IObservable<Unit> CreateMatchRequest(string clanId);

        IObservable<Unit> CancelMatchRequest(string clanId);

        IObservable<MatchRequestCreatedEvent> GetMatchRequestCreatedObservable();

        IObservable<MatchRequestAcceptedEvent> GetMatchRequestAcceptedObservable();

        IObservable<Unit> SendAcceptMatchRequest(string clanId);

        IObservable<MatchRequestCancelledEvent> GetMatchRequestCancelledObservable();
    }
}
