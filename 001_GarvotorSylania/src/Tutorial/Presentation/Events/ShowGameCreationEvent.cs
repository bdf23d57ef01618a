/*
 * Tutorial step for classic game creation, displayed through view.ShowGameCreation. It keeps the
 * base ShouldExecute.
 */
using UniRx;

namespace Garvotor.Sylania.Tutorial.Presentation.Events
{
    public class ShowGameCreationEvent : TutorialEvent
    {
        public ShowGameCreationEvent() : base(TutorialStep.CLASSIC_GAME_CREATION){}

        public override IObservable<Unit> Execute(TutorialView view)
        {
            return ShowStep(view.ShowGameCreation);
        }
    }
}
