/*
 * A quiz question holding an id, a statement, its answer texts, the ordinal of the correct answer
 * and a category, all settable only through the constructors.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Core.Domain
{
    public partial class Question
    {
        public Question()
        {
        }

        public Question(long id, string statement, List<string> answers, AnswerOrdinal correctAnswer,
            Category category)
        {
            Id = id;
            Statement = statement;
            Answers = answers;
            CorrectAnswer = correctAnswer;
            Category = category;
        }

        public long Id { get; private set; }
        public string Statement { get; private set; }
        public Category Category { get; private set; }
        public List<string> Answers { get; private set; }
        public AnswerOrdinal CorrectAnswer { get; private set; }

        /// <summary>
        /// Compares only the ordinals; the Answers list is never consulted, so a guess counts as
        /// correct even if the list has no entry at that position.
        /// </summary>
        public bool IsCorrect(AnswerOrdinal guess)
        {
            return CorrectAnswer == guess;
        }
    }
}
