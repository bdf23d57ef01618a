/*
 * Retrieves and advances user progress as observables. RetrieveStages, by contrast, returns a
 * plain list synchronously.
 */
using System.Collections.Generic;
using Garvotor.Sylania.AppSettings.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Progress.Core.Domain
{
    public interface ProgressGateway
    {
        IObservable<UserProgress> RetrieveProgress();
        IObservable<UserProgress> AdvanceStage();
        /// <summary>
        /// The stages with their rewards.
        /// </summary>
        List<StageConfig> RetrieveStages();
    }
}
