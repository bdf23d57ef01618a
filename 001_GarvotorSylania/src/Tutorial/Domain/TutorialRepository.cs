/*
 * Stores tutorial progress: checks whether a step is available, marks a step completed, resets
 * everything and lists steps through FindAll.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Tutorial.Presentation;

namespace Garvotor.Sylania.Tutorial.Domain
{
    public interface TutorialRepository
    {
        bool StepAvailable(TutorialStep step);

        void StepCompleted(TutorialStep step);

        void Reset();
        
        IEnumerable<TutorialStep> FindAll();
    }
}
