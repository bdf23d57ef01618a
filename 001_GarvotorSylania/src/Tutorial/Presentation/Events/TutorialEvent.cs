/*
 * Defines the tutorial steps as events run against a TutorialView. Each subclass binds one
 * TutorialStep, may override ShouldExecute to decide whether it runs, and implements Execute.
 * Execute usually goes through ShowStep, which marks the step completed in TutorialService and
 * logs a metric before calling the view. Setup must run before ShowStep or the step helpers,
 * because metrics and tutorialService are null until then. Some events also mark other steps done
 * to keep the sequence consistent, and a step counts as shown once TutorialService no longer
 * reports it available.
 */
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using System;

namespace Garvotor.Sylania.Tutorial.Presentation.Events
{
    public abstract class TutorialEvent
    {
        private Metrics metrics;
        private TutorialService tutorialService;

        protected TutorialEvent() { }

        protected TutorialEvent(TutorialStep tutorialStep)
            : this()
        {
            Step = tutorialStep;
        }

        /// <summary>
        /// Set by the step constructor, while the parameterless base constructor leaves it at its
        /// default.
        /// </summary>
        public TutorialStep Step { get; private set; }

        public void Setup(Metrics metrics, TutorialService tutorialService)
        {
            this.metrics = metrics;
            this.tutorialService = tutorialService;
        }

        public virtual bool ShouldExecute()
        {
            return true;
        }

        /// <summary>
        /// Marking and the metric happen when ShowStep is called, before the view's observable is
        /// subscribed. The step therefore counts as shown even if that observable never runs or
        /// fails.
        /// </summary>
        protected IObservable<Unit> ShowStep(Func<IObservable<Unit>> showStep)
        {
            MarkAsShown(Step);
            metrics.ShowTutorialStep(Step);
            return showStep();
        }

        public abstract IObservable<Unit> Execute(TutorialView view);

        protected bool StepWasNotShown(TutorialStep step)
        {
            return tutorialService.StepAvailable(step);
        }

        protected bool StepWasShown(TutorialStep step)
        {
            return !tutorialService.StepAvailable(step);
        }

        protected void MarkAsShown(TutorialStep step)
        {
            tutorialService.MarkAsCompleted(step);
        }

        /// <summary>
        /// The guard keeps MarkAsCompleted, and its completion check, from running for a step that
        /// is already done.
        /// </summary>
        protected void SkipStep(TutorialStep step)
        {
            if (StepWasNotShown(step))
                MarkAsShown(step);
        }
    }

    public class ShowHomeEvent : TutorialEvent
    {
        private readonly FeatureChecker featureChecker;

        public ShowHomeEvent(FeatureChecker featureChecker) : base(TutorialStep.WELCOME)
        {
            this.featureChecker = featureChecker;
        }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            // Nothing runs until subscription. The single value then reaches SelectMany first, so
            // the welcome step is marked and shown, and only the completion that follows runs
            // SkipDisabledSteps.
            return Observable.ReturnUnit()
                .DoOnCompleted(SkipDisabledSteps)
                .SelectMany(_ => ShowStep(view.ShowWelcome));
        }

        private void SkipDisabledSteps()
        {
            // With the battle tutorial off, both battle steps are marked done. They never show and
            // no longer keep the tutorial from counting as completed.
            if (!featureChecker.IsBattleTutorialEnabled())
            {
                SkipStep(TutorialStep.BATTLE_MODE_SELECTION);
                SkipStep(TutorialStep.BATTLE_MODE_LOBBY);
            }
        }
    }

    public class ClassicModeSelectionEvent : TutorialEvent
    {
        public ClassicModeSelectionEvent() : base(TutorialStep.CLASSIC_MODE_SELECTION) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowClassicModeSelection);
        }

        public override bool ShouldExecute()
        {
            // Runs while the classic board step is still pending. After that the step is marked
            // done instead and returns false.
            var tutorialInClassicBoard = StepWasNotShown(TutorialStep.CLASSIC_BOARD);
            if (tutorialInClassicBoard == false)
                SkipStep(Step);
            return tutorialInClassicBoard;
        }
    }

    public class BattleModeSelectionEvent : TutorialEvent
    {
        public BattleModeSelectionEvent() : base(TutorialStep.BATTLE_MODE_SELECTION) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowBattleModeSelection);
        }

        public override bool ShouldExecute()
        {
            // Uses the opposite condition to ClassicModeSelectionEvent and runs only after the
            // classic board step was shown.
            return !StepWasNotShown(TutorialStep.CLASSIC_BOARD);
        }
    }

    public class BattleModeLobbyEvent : TutorialEvent
    {
        public BattleModeLobbyEvent() : base(TutorialStep.BATTLE_MODE_LOBBY) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowBattleModeLobby);
        }
    }

    public class ShowBoardEvent : TutorialEvent
    {
        public ShowBoardEvent() : base(TutorialStep.CLASSIC_BOARD) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            // Marks classic mode selection done before showing the board, so that step is not left
            // pending.
            SkipStep(TutorialStep.CLASSIC_MODE_SELECTION);

            return ShowStep(view.ShowBoard);
        }
    }

    public class ClassicGameCreationEvent : TutorialEvent
    {
        public ClassicGameCreationEvent() : base(TutorialStep.CLASSIC_GAME_CREATION) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowGameCreation);
        }
    }

    public class WinCharacterEvent : TutorialEvent
    {
        public WinCharacterEvent() : base(TutorialStep.CLASSIC_WIN_CHARACTER) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowWinCharacters);
        }
    }

    public class WinCrownChargeEvent : TutorialEvent
    {
        private readonly int charges;

        public WinCrownChargeEvent(int charges) : base(TutorialStep.CLASSIC_FIRST_CROWN_CHARGE)
        {
            this.charges = charges;
        }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowCrownCharge);
        }

        public override bool ShouldExecute()
        {
            // Runs only on the first charge: 1 gives true, while 0 or 2 give false.
            return charges == 1;
        }
    }

    public class WinAllCrownChargesEvent : TutorialEvent
    {
        public WinAllCrownChargesEvent() : base(TutorialStep.CLASSIC_ALL_CROWN_CHARGES) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowFullCrown);
        }
    }

    public class GuessEvent : TutorialEvent
    {
        private readonly AnswerOrdinal correctAnswer;
        private readonly bool answerCorrectly;

        /// <summary>
        /// Used alone, this constructor leaves answerCorrectly false and correctAnswer at its
        /// default, so Execute shows free help with that default.
        /// </summary>
        public GuessEvent() : base(TutorialStep.CLASSIC_FREE_HELP) { }

        public GuessEvent(AnswerOrdinal correctAnswer, bool answerCorrectly) : this()
        {
            this.correctAnswer = correctAnswer;
            this.answerCorrectly = answerCorrectly;
        }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            if (answerCorrectly)
            {
                // A correct answer marks the free-help step done without showing it or logging
                // ShowTutorialStep.
                MarkAsShown(TutorialStep.CLASSIC_FREE_HELP);
                return Observable.ReturnUnit();
            }

            return ShowStep(() => view.ShowFreeHelp(correctAnswer));
        }
    }

    public class ShowUnlockedLevelEvent : TutorialEvent
    {
        public ShowUnlockedLevelEvent() : base(TutorialStep.PROGRESS_CHARACTER) { }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowUnlockedLevel);
        }
    }

    public class ShowProgressEvent : TutorialEvent
    {
        private readonly UserProgress userProgress;

        public ShowProgressEvent(UserProgress userProgress) : base(TutorialStep.PROGRESS_COLLECTION)
        {
            this.userProgress = userProgress;
        }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            // Wrapping the call in ReturnUnit and SelectMany delays ShowStep, and so the marking,
            // until subscription.
            return Observable.ReturnUnit().SelectMany(_ => ShowStep(view.ShowCollection));
        }

        public override bool ShouldExecute()
        {
            // Runs only once the player has a level above 0.
            return userProgress.GetLevel() > 0;
        }
    }

    public class ShowAnotherChanceEvent : TutorialEvent
    {
        private readonly SynchronizeFeatures synchronizeFeatures;

        public ShowAnotherChanceEvent(SynchronizeFeatures synchronizeFeatures) : base(TutorialStep.SHOW_ANOTHER_CHANCE)
        {
            this.synchronizeFeatures = synchronizeFeatures;
        }

        public override IObservable<Unit> Execute(TutorialView view)
        {
            // ShowStep runs once for each value the synchronization emits. If it emits none, the
            // step is neither shown nor marked.
            return SynchronizeFeatures()
                .SelectMany(_ => ShowStep(view.ShowAnotherChance));
        }

        public override bool ShouldExecute()
        {
            // Traced through: if this step is not shown yet and progress character is shown, it is
            // marked and returns false. If it is not shown yet and progress character is not
            // shown, it returns true. If it is already shown, it returns false. So this step only
            // appears before the progress character step.
            if (StepWasNotShown(TutorialStep.SHOW_ANOTHER_CHANCE) && StepWasShown(TutorialStep.PROGRESS_CHARACTER))
            {
                MarkAsShown(TutorialStep.SHOW_ANOTHER_CHANCE);
                return false;
            }

            var shouldExecute = StepWasNotShown(TutorialStep.SHOW_ANOTHER_CHANCE);

            return shouldExecute;
        }

        private IObservable<Unit> SynchronizeFeatures()
        {
            return synchronizeFeatures.Execute();
        }
    }
}
