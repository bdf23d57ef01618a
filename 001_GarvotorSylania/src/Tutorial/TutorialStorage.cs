/*
 * Reads whether the tutorial is enabled and sets that flag with a single bool.
 */
namespace Garvotor.Sylania.Tutorial
{
    public interface TutorialStorage
    {
        bool TutorialEnabled();
        void ToggleTutorial(bool show);
    }
}
