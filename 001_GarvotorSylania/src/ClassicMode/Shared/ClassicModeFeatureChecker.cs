/*
 * Synchronous classic mode feature flags: question screen, question reports, another chance, video
 * rewards, image questions, summaries without questions and roulette customization.
 */
namespace Garvotor.Sylania.ClassicMode.Shared
{
    public interface ClassicModeFeatureChecker
    {
        bool IsNewQuestionScreenEnabled();
        bool IsQuestionReportEnabled();
        bool IsAnotherChanceAbTestingEnabled();
        bool IsUnlimitedAnotherChanceEnabled();
        bool IsWinCharacterVideoRewardEnabled();
        bool IsImageQuestionsEnabled();
        bool AreGameSummariesRetrievedWithoutQuestions();
        bool IsRouletteCustomizationEnabled();
    }
}
