/*
 * Answers whether the correct answer should be shown, as a debug toggle.
 */
namespace Garvotor.Sylania.QuestionDisplay.Shared
{
    public interface DebugTogglesGateway
    {
        bool ShouldShowCorrectAnswer();
    }
}
