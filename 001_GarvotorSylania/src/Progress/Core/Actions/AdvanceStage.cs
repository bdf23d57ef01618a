using System;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Presentation.Widget;
using UniRx;

namespace Garvotor.Sylania.Progress.Core.Actions
{
    /// <summary>
    /// Moves the player to the next stage; the new progress becomes the widget's starting point.
    /// Errors go to errorPublisher and end the sequence empty.
    /// </summary>
    public class AdvanceStage
    {
        private readonly ProgressGateway progressGateway;
        private readonly ProgressPresenterService progressPresenterService;
        private readonly IObserver<Exception> errorPublisher;

        public AdvanceStage(ProgressGateway progressGateway, ProgressPresenterService progressPresenterService,
            IObserver<Exception> errorPublisher)
        {
            this.progressGateway = progressGateway;
            this.progressPresenterService = progressPresenterService;
            this.errorPublisher = errorPublisher;
        }

        public virtual IObservable<UserProgress> Execute()
        {
            return progressGateway.AdvanceStage()
                .Do(progressPresenterService.SaveCheckpoint)
                .Catch((Exception error) =>
                {
                    errorPublisher.OnNext(error);
                    return Observable.Empty<UserProgress>();
                });
        }
    }
}
