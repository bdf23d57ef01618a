/*
 * Answers the classic game's feature questions by forwarding each one to the app-wide feature
 * checker. This adapter keeps no copy of any flag, so every call asks the checker again.
 */
using Garvotor.Sylania.ClassicMode.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.ClassicMode
{
    /// <summary>
    /// The classic game's feature flags, read from the app's feature checker.
    /// </summary>
    public class ClassicModeFeatureCheckerAdapter : ClassicModeFeatureChecker
    {
        private readonly FeatureChecker featureChecker;

        public ClassicModeFeatureCheckerAdapter(FeatureChecker featureChecker)
        {
            this.featureChecker = featureChecker;
        }

        /// <summary>
        /// Reads the checker's classic-mode-specific question screen flag, not a general one.
        /// </summary>
        public bool IsNewQuestionScreenEnabled()
        {
            return featureChecker.IsClassicModeNewQuestionScreenEnabled();
        }

        public bool IsQuestionReportEnabled()
        {
            return featureChecker.IsQuestionReportEnabled();
        }

        public bool IsAnotherChanceAbTestingEnabled()
        {
            return featureChecker.IsAnotherChanceAbTestingEnabled();
        }

        /// <summary>
        /// The unlimited another-chance flag is read from the checker's classic another-chance
        /// switch, whose name differs from this method's.
        /// </summary>
        public bool IsUnlimitedAnotherChanceEnabled()
        {
            return featureChecker.IsAnotherChanceForClassicEnabled();
        }

        public bool IsWinCharacterVideoRewardEnabled()
        {
            return featureChecker.IsWinCharacterVideoRewardEnabled();
        }

        public bool IsImageQuestionsEnabled()
        {
            return featureChecker.IsImageQuestionsEnabled();
        }

        /// <summary>
        /// True means game summaries are fetched without their questions.
        /// </summary>
        public bool AreGameSummariesRetrievedWithoutQuestions()
        {
            return featureChecker.AreGameSummariesRetrievedWithoutQuestions();
        }

        public bool IsRouletteCustomizationEnabled()
        {
            return featureChecker.IsRouletteCustomizationEnabled();
        }
    }
}
