/*
 * Tutorial step that shows classic-mode selection on a TutorialView, but only while the classic
 * board step has not been shown.
 */
using UniRx;

namespace Garvotor.Sylania.Tutorial.Presentation.Events
{
    public class GameModeSelectionEvent : TutorialEvent
    {
        public GameModeSelectionEvent() : base(TutorialStep.CLASSIC_MODE_SELECTION){}

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowClassicModeSelection);
        }

        public override bool ShouldExecute()
        {
            // If CLASSIC_BOARD was already shown, this step goes to SkipStep instead of being
            // displayed, and false is returned.
            if (StepWasNotShown(TutorialStep.CLASSIC_BOARD)){
                return true;
            }
            SkipStep(TutorialStep.CLASSIC_MODE_SELECTION);
            return false;
        }
    }
}
