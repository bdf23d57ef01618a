using Garvotor.Sylania.Tutorial.Domain;
using Garvotor.Sylania.Tutorial.Presentation;

namespace Garvotor.Sylania.Integration.PowerUps.Rules
{
    /// <summary>
    /// Power-ups stay locked until the tutorial has shown the another chance step.
    /// </summary>
    public class AnotherChanceTutorialStepAvailable : PowerUpLockingRule
    {
        private readonly TutorialService tutorialService;

        public AnotherChanceTutorialStepAvailable(TutorialService tutorialService)
        {
            this.tutorialService = tutorialService;
        }

        public bool IsLocked()
        {
            return tutorialService.StepAvailable(TutorialStep.SHOW_ANOTHER_CHANCE);
        }
    }
}
