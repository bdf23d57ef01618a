/*
 * Wires the core async-match objects through Provider. CreateAsyncMatch and
 * ProcessAsyncMatchCreated are each given the subject from ProvideAsyncMatchObservable, and that
 * subject is the channel from match creation to analytics. Each factory lambda is passed to
 * Provider.GetOrInstanciate together with its type.
 */
using Almenix.Core;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Repositories;
using Almenix.Infrastructure.Factories;
using MatchRequests.Core.Actions;
using MatchRequests.Core.Data;
using UniRx;

namespace AsyncMatchs.Core.Domain.Infrastructure
{
	public static class AsyncMatchProvider
	{
		public static CreateAsyncMatch ProvideCreateAsyncMatch()
		{
			return Provider.GetOrInstanciate<CreateAsyncMatch>(()=> 
				new CreateAsyncMatch(
					ProvideAsyncMatchObservable(),
					ClanProvider.ProvideClanRepository()));
		}

		public static Subject<AsyncMatchCreatedEvent> ProvideAsyncMatchObservable()
		{
			return Provider.GetOrInstanciate<Subject<AsyncMatchCreatedEvent>>(()=> new Subject<AsyncMatchCreatedEvent>());
		}

		/// <summary>
		/// Stores the given match in Provider under its type, for code that resolves it from there.
		/// </summary>
		public static void SetAsyncMatch(Almenix.Core.AsyncMatch matchRequest) 
		{
			Provider.Set(matchRequest);
		}
		
        /// <summary>
        /// Pairs the clan analytics subject from ClanProvider with the match-created subject, so
        /// that once Start is called, every event pushed into that subject is forwarded as
        /// analytics.
        /// </summary>
        public static global::AsyncMatchs.Core.Processors.ProcessAsyncMatchCreated ProvideProcessAsyncMatchRequestCreated()
        {
            return Provider.GetOrInstanciate<global::AsyncMatchs.Core.Processors.ProcessAsyncMatchCreated>(() => new global::AsyncMatchs.Core.Processors.ProcessAsyncMatchCreated(
                ClanProvider.ProvideClanAnalyticsEventSubject(),
                AsyncMatchProvider.ProvideAsyncMatchObservable()));
        }
	}
}
