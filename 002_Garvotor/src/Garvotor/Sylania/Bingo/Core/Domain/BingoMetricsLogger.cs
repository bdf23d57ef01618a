/*
 * Turns bingo game moments into analytics events. Each public Log method picks a fixed event name,
 * builds a Properties set with the matching BuildPropertiesWith overload and passes both to the
 * event logger. Every property set includes target_score, so all these events can be grouped by
 * the card's objective.
 */
using System.Collections.Generic;
using Garvotor.Analytics.Data;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Bingo.Core.Domain {
    public class BingoMetricsLogger : BingoLogger {

        private readonly EventLogger eventLogger;

        protected BingoMetricsLogger() {
        }

        /// <summary>
        /// Internal, so only code in the same assembly can build a logger wired to an EventLogger.
        /// </summary>
        internal BingoMetricsLogger(EventLogger eventLogger) {
            this.eventLogger = eventLogger;
        }

        /// <summary>
        /// The navigation, start and back events send only the target score, through the
        /// single-argument overload.
        /// </summary>
        public void LogMainNavigationEvent(int cardTargetScore) {
            var properties = BuildPropertiesWith(cardTargetScore);
            eventLogger.LogEvent("nav_view_tictac5", properties);
        }

        public void LogStartGameEvent(int cardTargetScore) {
            var properties = BuildPropertiesWith(cardTargetScore);
            eventLogger.LogEvent("gpy_evt_tictac5_start", properties);
        }

        public void LogBackButtonClickedEvent(int cardTargetScore) {
            var properties = BuildPropertiesWith(cardTargetScore);
            eventLogger.LogEvent("gpy_evt_tictac5_back", properties);
        }

        public void LogExistGameEvent(int cardTargetScore, int cardCurrentScore, int correctAnswers, int lines) {
            var properties = BuildPropertiesWith(cardTargetScore, cardCurrentScore, correctAnswers, lines);
            eventLogger.LogEvent("gpy_evt_tictac5_resign", properties);
        }

        /// <summary>
        /// answer_score is the score gained by that answer, computed in AnswersCollector as score
        /// after minus score before. is_correct is true only for a Correct result.
        /// </summary>
        public void LogAnswerQuestionEvent(CategoryAnswered categoryAnswered, int cardTargetScore) {
            var properties = BuildPropertiesWith(categoryAnswered, cardTargetScore);
            eventLogger.LogEvent("gpy_evt_tictac5_question_answered", properties);
        }

        /// <summary>
        /// The parameter order differs from LogExistGameEvent: here the current score comes before
        /// the target score.
        /// </summary>
        public void LogFinishGameEvent(BingoLoggerGameResult result, int cardCurrentScore, int cardTargetScore, int correctAnswers, int lines, List<BingoCurrencyAmount> rewards) {
            var properties = BuildPropertiesWith(result, cardCurrentScore, cardTargetScore, correctAnswers, lines, rewards);
            eventLogger.LogEvent("gpy_evt_tictac5_finished", properties);
        }

        public void LogLineGameEvent(int cardTargetScore, int cardLineScore, BingoLoggerLineType lineType) {
            var properties = BuildPropertiesWith(cardTargetScore, cardLineScore, lineType);
            eventLogger.LogEvent("gpy_evt_tictac5_line", properties);
        }

        private static Properties BuildPropertiesWith(BingoLoggerGameResult result, int cardCurrentScore, int cardTargetScore, int correctAnswers, int lines, List<BingoCurrencyAmount> rewards) {
            var properties = new Properties {
                { "game_result", result.GetMetricsName() },
                { "target_score", cardTargetScore },
                { "current_score", cardCurrentScore },
                { "correct_answers", correctAnswers },
                { "lines", lines },
            };

            // Each reward adds one property keyed by its currency name, with its amount as the
            // value. A list with two currencies adds two keys beside the five fixed ones, and an
            // empty list adds none.
            rewards.ForEach(reward => {
                properties.Add(reward.Currency.ToString(), reward.Amount);
            });

            return properties;
        }

        /// <summary>
        /// line_type is sent as the enum's GetMetricsName value, while answer_category and the
        /// reward keys use plain ToString names.
        /// </summary>
        private static Properties BuildPropertiesWith(int cardTargetScore, int cardLineScore, BingoLoggerLineType lineType) {
            var properties = new Properties {
                { "target_score", cardTargetScore },
                { "line_score", cardLineScore },
                { "line_type", lineType.GetMetricsName() },
            };
            return properties;
        }

        private static Properties BuildPropertiesWith(int cardTargetScore, int cardCurrentScore, int correctAnswers, int lines) {
            var properties = new Properties {
                { "target_score", cardTargetScore },
                { "current_score", cardCurrentScore },
                { "correct_answers", correctAnswers },
                { "lines", lines },
            };
            return properties;
        }

        private static Properties BuildPropertiesWith(CategoryAnswered categoryAnswered, int cardTargetScore) {
            var properties = new Properties {
                { "target_score", cardTargetScore },
                { "answer_score", categoryAnswered.ScoreObtained },
                { "answer_category", categoryAnswered.Category.ToString() },
                { "is_correct", categoryAnswered.Result == CategoryAnsweredResult.Correct }
            };
            return properties;
        }

        private static Properties BuildPropertiesWith(int targetScore) {
            return new Properties {
                { "target_score", targetScore }
            };
        }
    }
}
