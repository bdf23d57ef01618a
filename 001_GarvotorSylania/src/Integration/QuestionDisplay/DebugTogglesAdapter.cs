using Garvotor.Sylania.DevelopmentTools.DebugMenu.Infrastructure;
using Garvotor.Sylania.QuestionDisplay.Shared;

namespace Garvotor.Sylania.Integration.QuestionDisplay
{
    /// <summary>
    /// The question screen asks the debug menu's toggles whether to mark the right answer.
    /// </summary>
    public class DebugTogglesAdapter : DebugTogglesGateway
    {
        private readonly DebugToggles debugToggles;

        public DebugTogglesAdapter(DebugToggles debugToggles)
        {
            this.debugToggles = debugToggles;
        }

        public bool ShouldShowCorrectAnswer()
        {
            return debugToggles.ShouldShowCorrectAnswer();
        }
    }
}
