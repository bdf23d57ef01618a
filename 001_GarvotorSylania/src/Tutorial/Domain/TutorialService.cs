/*
 * Tracks tutorial progress. Step availability and completion go to TutorialRepository, and the
 * on/off switch goes to TutorialStorage. A step counts as done once it is no longer available.
 * After each completion the service checks whether every step is done and, if so, sends the
 * tutorial-completed metric.
 */
using System;
using System.Linq;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Tutorial.Presentation;

namespace Garvotor.Sylania.Tutorial.Domain
{
    public class TutorialService
    {
        private readonly TutorialRepository tutorialRepository;
        private readonly TutorialStorage tutorialStorage;
        private readonly Metrics metrics;

        protected TutorialService() { }

        public TutorialService(TutorialRepository tutorialRepository, TutorialStorage tutorialStorage, Metrics metrics)
        {
            this.tutorialRepository = tutorialRepository;
            this.tutorialStorage = tutorialStorage;
            this.metrics = metrics;
        }

        public virtual bool StepAvailable(TutorialStep step)
        {
            return tutorialRepository.StepAvailable(step);
        }

        public virtual void MarkAsCompleted(TutorialStep step)
        {
            tutorialRepository.StepCompleted(step);
            // Runs after StepCompleted, so the step just finished already counts. The metric goes
            // out on every such call once all steps are done.
            SendTutorialCompletedIfApply();
        }

        public virtual bool TutorialEnabled()
        {
            return tutorialStorage.TutorialEnabled();
        }

        public virtual bool IsTutorialCompleted()
        {
            var steps = tutorialRepository.FindAll();

            // All is true for an empty list, so with no steps the tutorial counts as completed.
            return steps.All(step => !StepAvailable(step));
        }

        public virtual void ToggleTutorial(bool toggle)
        {
            tutorialStorage.ToggleTutorial(toggle);
        }
        
        private void SendTutorialCompletedIfApply()
        {
            // Any exception from the check or the metric is only logged, so MarkAsCompleted does
            // not fail because of it.
            try
            {
                if (IsTutorialCompleted())
                {
                    metrics.TutorialCompleted();
                }
            }
            catch (Exception)
            {
                UnityEngine.Debug.Log("Error trying to send event metric of tutorial completed");
            }
            
        }
    }
}
