using System;
using Functional.Maybe;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Presentation.Widget;
using UniRx;

namespace Garvotor.Sylania.Progress.Core.Actions
{
    /// <summary>
    /// Fetches the progress from the server and keeps the last one fetched; when the fetch fails,
    /// the error is published and the kept progress is emitted instead (nothing if there is none).
    /// </summary>
    public class RetrieveUserProgressWithCache : RetrieveUserProgress
    {
        private readonly ProgressGateway progressGateway;
        private readonly ProgressPresenterService progressPresenterService;
        private readonly IObserver<Exception> errorPublisher;
        private Maybe<UserProgress> cached = Maybe<UserProgress>.Nothing;

        public RetrieveUserProgressWithCache(ProgressGateway progressGateway,
            ProgressPresenterService progressPresenterService, IObserver<Exception> errorPublisher)
        {
            this.progressGateway = progressGateway;
            this.progressPresenterService = progressPresenterService;
            this.errorPublisher = errorPublisher;
        }

        public IObservable<UserProgress> Execute()
        {
            return progressGateway.RetrieveProgress()
                .Do(progress => cached = progress.ToMaybe())
                .Catch((Exception error) =>
                {
                    errorPublisher.OnNext(error);
                    return cached.SelectOrElse(Observable.Return, Observable.Empty<UserProgress>);
                });
        }
    }
}
