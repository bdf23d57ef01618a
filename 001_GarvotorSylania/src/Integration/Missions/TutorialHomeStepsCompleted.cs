using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// Whether the player went through the tutorial steps of the home screen (the welcome and the
    /// choice of a classic or battle game), after which missions and quests may show.
    /// </summary>
    public class TutorialHomeStepsCompleted : TutorialHomeStepsCompletedGateway
    {
        private static readonly TutorialStep[] HomeSteps =
        {
            TutorialStep.WELCOME, TutorialStep.CLASSIC_MODE_SELECTION, TutorialStep.BATTLE_MODE_SELECTION
        };

        private readonly TutorialService tutorialService;

        public TutorialHomeStepsCompleted(TutorialService tutorialService)
        {
            this.tutorialService = tutorialService;
        }

        public bool Check()
        {
            foreach (var step in HomeSteps)
            {
                if (tutorialService.StepAvailable(step))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
