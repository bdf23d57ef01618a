/*
 * Declares the progress widget. It is set up with an image provider for collections and shows a
 * stage and its levels and enabled characters. Its animated steps (the delay, the crown and the
 * bar) return observables that callers can chain. OnShowCollections is raised when the player
 * opens collections.
 */
using System;
using Garvotor.Sylania.Progress.Infrastructure;
using UniRx;

namespace Garvotor.Sylania.Progress.Presentation
{
    public interface ProgressWidget
    {
        void Setup(ImageProvider collectionImageProvider);

        void ShowInProgress();
        void ShowFinished();
        void EnableCharacters(int charactersEnabled, int firstStageLevel);
        void SetStage(int stageNumber, int firstLevel);
        void SetNextLevel(int nextLevel);

        IObservable<Unit> DelayBeforeCharacterPopup();
        IObservable<Unit> AnimateCrown();
        IObservable<Unit> SetBarProgress(int actual, int max, bool animated);

        event Action OnShowCollections;
    }
}
