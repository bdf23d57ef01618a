/*
 * CreateAsyncMatch is built from the AsyncMatchCreatedEvent subject returned by
 * ProvideAsyncMatchObservable and from ClanProvider's clan repository. Both factories go through
 * Provider.GetOrInstanciate with a creation lambda, while SetAsyncMatch stores the given match
 * through Provider.Set.
 */
using Almenix.Core;
using Almenix.Core.Actions.MatchRequests;
using Almenix.Core.Domain.MatchRequests.Events;
using UniRx;

namespace Almenix.Infrastructure.Factories
{
    public class AsyncMatchProvider
    {
        public static CreateAsyncMatch ProvideCreateAsyncMatch() =>
            Provider.GetOrInstanciate<CreateAsyncMatch>(() => new CreateAsyncMatch(ProvideAsyncMatchObservable(), ClanProvider.ProvideClanRepository()), null);

        public static Subject<AsyncMatchCreatedEvent> ProvideAsyncMatchObservable() =>
            Provider.GetOrInstanciate<Subject<AsyncMatchCreatedEvent>>(() => new Subject<AsyncMatchCreatedEvent>(), null);
        
        public static void SetAsyncMatch(AsyncMatch matchRequest) =>
            Provider.Set<AsyncMatch>(matchRequest, null);
    }
}
