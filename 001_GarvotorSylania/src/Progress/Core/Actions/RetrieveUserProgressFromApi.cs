using Garvotor.Sylania.Progress.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Progress.Core.Actions
{
    /// <summary>
    /// The player's progress as the server has it now, with no cache in between.
    /// </summary>
    public class RetrieveUserProgressFromApi : RetrieveUserProgress
    {
        private readonly ProgressGateway progressGateway;

        public RetrieveUserProgressFromApi(ProgressGateway progressGateway)
        {
            this.progressGateway = progressGateway;
        }

        public IObservable<UserProgress> Execute()
        {
            return progressGateway.RetrieveProgress();
        }
    }
}
