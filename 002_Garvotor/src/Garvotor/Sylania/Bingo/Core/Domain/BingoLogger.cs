/*
 * Bingo analytics vocabulary. Enums cover the game outcome, the type of a completed line and
 * whether an answer was right, and a logger contract has one method per tracked event. Every log
 * method takes the card's target score as an int. The outcome and line-type enums tag each member
 * with a MetricsName whose text repeats the member name exactly, including the spelling
 * DiagonalIndentity.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Bingo.Core.Domain
{
    public enum BingoLoggerGameResult
    {
        [Garvotor.Sylania.Shared.Core.Domain.MetricsName("Win")]
        Win,
        [Garvotor.Sylania.Shared.Core.Domain.MetricsName("Lost")]
        Lost
    }

    public enum BingoLoggerLineType
    {
        [Garvotor.Sylania.Shared.Core.Domain.MetricsName("Row")]
        Row,
        [Garvotor.Sylania.Shared.Core.Domain.MetricsName("Column")]
        Column,
        [Garvotor.Sylania.Shared.Core.Domain.MetricsName("DiagonalInverse")]
        DiagonalInverse,
        [Garvotor.Sylania.Shared.Core.Domain.MetricsName("DiagonalIndentity")]
        DiagonalIndentity
    }

    /// <summary>
    /// Unlike the two enums above, these members carry no MetricsName tags.
    /// </summary>
    public enum CategoryAnsweredResult
    {
        Correct,
        Incorrect
    }

    public interface BingoLogger
    {
        void LogMainNavigationEvent(int cardTargetScore);
        void LogStartGameEvent(int cardTargetScore);
        void LogBackButtonClickedEvent(int cardTargetScore);
        /// <summary>
        /// Argument order differs from LogFinishGameEvent: here the target score comes before the
        /// current score, while Finish takes current before target. Both are int, so swapped values
        /// still compile.
        /// </summary>
        void LogExistGameEvent(int cardTargetScore, int cardCurrentScore, int correctAnswers, int lines);
        void LogAnswerQuestionEvent(CategoryAnswered categoryAnswered, int cardTargetScore);
        /// <summary>
        /// The only event given the rewards, as a list of BingoCurrencyAmount, along with the
        /// outcome; otherwise it carries the same counts as LogExistGameEvent.
        /// </summary>
        void LogFinishGameEvent(BingoLoggerGameResult result, int cardCurrentScore, int cardTargetScore, int correctAnswers, int lines, List<BingoCurrencyAmount> rewards);
        void LogLineGameEvent(int cardTargetScore, int cardLineScore, 
            BingoLoggerLineType type);
    }
}
