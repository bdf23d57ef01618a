/*
 * Reports whether the new question screen is enabled for streaks mode.
 */
namespace Garvotor.Sylania.StreaksMode.Shared
{
    public interface StreaksFeatureCheckerGateway
    {
        bool IsNewQuestionScreenEnabled();
    }
}
