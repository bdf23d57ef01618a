/*
 * A lazily created shared holder for the observable of async-match-created events. The observable
 * is taken from AsyncMatchProvider the first time Instance is read.
 */
using Almenix.Core.Domain.MatchRequests.Events;
using Almenix.Infrastructure.Factories;
using UniRx;

namespace Almenix.Core
{
    public class AsyncMatch
    {
        private static AsyncMatch instance;

        private readonly IObservable<AsyncMatchCreatedEvent> asyncMatchCreatedObservable;

        public AsyncMatch(IObservable<AsyncMatchCreatedEvent> asyncMatchCreatedObservable)
        {
            this.asyncMatchCreatedObservable = asyncMatchCreatedObservable;
        }

        /// <summary>
        /// The public constructor lets callers build separate instances around any observable.
        /// Instance always returns the one built from the provider.
        /// </summary>
        public static AsyncMatch Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AsyncMatch(AsyncMatchProvider.ProvideAsyncMatchObservable());
                }
                return instance;
            }
        }

        /// <summary>
        /// Returns the stored observable itself, so every caller shares the same source.
        /// </summary>
        public IObservable<AsyncMatchCreatedEvent> ObserveAsyncMatchCreated()
        {
            return asyncMatchCreatedObservable;
        }
    }
}
