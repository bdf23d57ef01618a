/*
 * Shared battle timing values, all in seconds, and the end-of-battle reason strings.
 */
namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public static class BattleConstants
    {
        public const int SecondsToAbort = 5;
        public const int SecondsDelayToAbort = 1;
        public const float SecondsBeforeEndPopup = 2.5f;
        public const float SecondsToDecreaseChanceAfterHidingFeedback = 1.35f;
        public const int ExtraSecondsToMakeSureGameIsFinished = 2;
        /// <summary>
        /// The three reasons (time, chances, checkmate) are plain strings. Any code that matches on
        /// them must use exactly this spelling.
        /// </summary>
        public const string EndOfBattleTimeReason = "Time";
        public const string EndOfBattleChancesReason = "Chances";
        public const string EndOfBattleCheckmateReason = "Checkmate";
    }
}
