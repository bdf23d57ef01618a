/*
 * Publishes an AsyncMatchCreatedEvent, tagged with the user's clan id and the given requester and
 * target, to a shared subject.
 */
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;

namespace Almenix.Core.Actions.MatchRequests
{
    public class CreateAsyncMatch
    {
        private readonly UserClanRepository repository;

        private readonly Subject<AsyncMatchCreatedEvent> subject;

        public CreateAsyncMatch(Subject<AsyncMatchCreatedEvent> subject, UserClanRepository repository)
        {
            this.subject = subject;
            this.repository = repository;
        }

        /// <summary>
        /// One event is published for each clan the repository emits, and only while the result is
        /// subscribed. With no clan, nothing is published.
        /// </summary>
        public IObservable<Unit> Execute(string requestBy, string target)
        {
            return repository.Get()
                .Select(clan => new AsyncMatchCreatedEvent(clan.Id, requestBy, target))
                .Do(matchRequestCreated => subject.OnNext(matchRequestCreated))
                .AsUnitObservable();
        }
    }
}
