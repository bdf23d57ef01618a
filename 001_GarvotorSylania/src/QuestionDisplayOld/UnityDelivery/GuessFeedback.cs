/*
 * Picks a random feedback string key for a correct or an incorrect answer, which the question view
 * hands to its feedback widget. Both public methods draw from one shared Random through the same
 * helper, so each call is independent of the one before and the same key may come up twice in a
 * row.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.QuestionDisplayOld.UnityDelivery
{
    internal static class GuessFeedback
    {
        private static readonly Random random = new Random();

        private static readonly List<string> correctFeedbacks = new List<string>
        {
            "TID_answer_correct_001",
            "TID_answer_correct_002",
            "TID_answer_correct_003",
            "TID_answer_correct_004",
            "TID_answer_correct_005",
            "TID_answer_correct_006",
            "TID_answer_correct_007",
            "TID_answer_correct_008",
            "TID_answer_correct_009"
        };

        private static readonly List<string> incorrectFeedbacks = new List<string>
        {
            "TID_answer_incorrect_001",
            "TID_answer_incorrect_002",
            "TID_answer_incorrect_003"
        };

        public static string GetCorrect()
        {
            return GetRandomFeedback(correctFeedbacks);
        }

        public static string GetIncorrect()
        {
            return GetRandomFeedback(incorrectFeedbacks);
        }

        private static string GetRandomFeedback(ICollection<string> feedbacks)
        {
            // Next(Count) returns 0 to Count−1, for example 0 to 8 for the nine correct keys, so
            // the index always falls inside the list.
            var randomPosition = random.Next(feedbacks.Count);
            return feedbacks.ElementAt(randomPosition);
        }
    }
}
