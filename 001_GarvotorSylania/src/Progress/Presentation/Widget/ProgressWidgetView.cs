/*
 * Progress widget view contract driven by a presenter. It raises OnUpdateRequested with a
 * subscription and receives the outcome through FinishUpdate. Button selections arrive as an int
 * and two flags. Setters place the stage, the main character and the selected button, and the
 * crown and bar animations return observables that callers can wait on.
 */
using System;
using Garvotor.Sylania.Utils;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using UniRx;
using Garvotor.Sylania.Progress.Presentation.Screen;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Progress.Presentation.Widget
{
    public interface ProgressWidgetView
    {
        event Action<Subscription<Unit>> OnUpdateRequested;
        event Action<int, bool, bool> OnButtonSelected;
        event Action OnMainCharacterClick;
        event Action OnHide;
        void FinishUpdate(Result result);
        void ShowInProgress();
        void ShowFinished();
        void EnableCharacters(int charactersEnabled);
        void SetMainCharacter(int stageNumber, int level, int levelIndex, bool enable, bool skipAnimation);
        void SetStage(int stageNumber, int firstLevel);
        void SelectButton(int buttonIndex, bool skipCharacterAnimation = false);
        IObservable<Unit> AnimateCrown();
        IObservable<Unit> SetBarProgress(int actual, int max, bool animated);
        void UpdatePlayerLevel(int currentLevel);
        void ShowLoading();
        void Open();
        void ShowIdle();
    }
}
