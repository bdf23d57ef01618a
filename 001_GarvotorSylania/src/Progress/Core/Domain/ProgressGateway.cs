using UniRx;

namespace Garvotor.Sylania.Progress.Core.Domain
{
    public interface ProgressGateway
    {
        IObservable<UserProgress> RetrieveProgress();
        /// <summary>
        /// Advances to the next stage and emits the updated progress.
        /// </summary>
        IObservable<UserProgress> AdvanceStage();
    }
}
