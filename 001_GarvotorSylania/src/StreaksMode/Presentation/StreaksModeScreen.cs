/*
 * Describes the streaks mode screen: it raises events for back and start clicks, for opening
 * empty, after losing or with a stage advance, the last two carrying a Challenge, and for hiding,
 * and it exposes its stage widgets, settings widget, timer text and animations.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Presentation.Widgets;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public interface StreaksModeScreen
    {
        event Action OnBackButtonClick;
        event Action OnGameStartButtonClick;
        event Action OnViewOpenedEmpty;
        event Action<Challenge> OnViewOpenedAfterLosing;
        event Action<Challenge> OnViewOpenedWithStageAdvance;
        event Action OnViewHidden;
        void Refresh();
        void PlayConfettis();
        void UpdateTime(string time);
        IObservable<Unit> PlayInitialAnimation();
        IObservable<Unit> SetArrowPosition(int currentStage);
        List<StageWidget> GetStages();
        GameSettingsWidget GetGameSettingsWidget();
        void OpenRulesModal();
    }
}
