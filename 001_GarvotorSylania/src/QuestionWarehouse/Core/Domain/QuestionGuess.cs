/*
 * Records when answering a question began and, once UpdateEndGuessTime is called, when it ended,
 * so the elapsed whole seconds can be read.
 */
using System;
using Functional.Maybe;


namespace Garvotor.Sylania.QuestionWarehouse.Core.Domain
{
    public class QuestionGuess
    {
        public QuestionGuess(long questionId, DateTime startGuessTime)
        {
            QuestionId = questionId;
            StartGuessTime = startGuessTime;
        }

        public long QuestionId { get; private set; }
        public DateTime StartGuessTime { get; private set; }
        public Maybe<DateTime> EndGuessTime { get; private set; }

        public int SecondsBetweenStartGuessingAndDoGuess()
        {
            // Returns -1 until an end time is set; the cast truncates, so 7.9 seconds gives 7.
            return EndGuessTime.HasValue ? (int) (EndGuessTime.Value - StartGuessTime).TotalSeconds : -1;
        }

        public void UpdateEndGuessTime(DateTime endGuessTime)
        {
            EndGuessTime = endGuessTime.ToMaybe();
        }
    }
}
