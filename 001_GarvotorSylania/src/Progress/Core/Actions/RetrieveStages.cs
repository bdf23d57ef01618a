using System;
using System.Collections.Generic;
using Garvotor.Sylania.AppSettings.Core.Domain;
using Garvotor.Sylania.Progress.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Progress.Core.Actions
{
    /// <summary>
    /// The stages of the progress with their rewards, as the gateway last received them. A failure
    /// goes to errorPublisher and gives no stages.
    /// </summary>
    public class RetrieveStages
    {
        private readonly ProgressGateway progressGateway;
        private readonly IObserver<Exception> errorPublisher;

        public RetrieveStages(ProgressGateway progressGateway, IObserver<Exception> errorPublisher)
        {
            this.progressGateway = progressGateway;
            this.errorPublisher = errorPublisher;
        }

        public virtual List<StageConfig> Execute()
        {
            try
            {
                return progressGateway.RetrieveStages();
            }
            catch (Exception error)
            {
                errorPublisher.OnNext(error);
                return new List<StageConfig>();
            }
        }
    }
}
