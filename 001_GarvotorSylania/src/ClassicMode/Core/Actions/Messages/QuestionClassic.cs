using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Actions.Messages
{
    /// <summary>
    /// One multiple-choice question. It holds Answers by reference, so copying the struct shares
    /// the list.
    /// </summary>
    public struct QuestionClassic
    {
        /**
         * Unique identifier of the question.
         */
        public readonly long Id;

        /**
         * The order in which the correct answer appears on the list of available option to choose from.
         */
        public readonly AnswerOrdinal CorrectAnswer;

        /**
         * A statement that describes the query of the question.
         */
        public readonly string Statement;

        /**
         * A list that contains all the available options to choose from.
         */
        public readonly List<string> Answers;

        /**
         * A Category the question belongs to.
         */
        public readonly Category Category;


        /// <summary>
        /// Stores the arguments as given. The constructor does not check that correctAnswer falls
        /// within answers.
        /// </summary>
        public QuestionClassic(
            /** Unique identifier of the question. */
            long id,
            /** A statement that describes the query of the question.*/
            string statement,
            /** A list that contains all the available options to choose from.  */
            List<string> answers,
            /**
            * The order in which the correct answer appears on the list of
            * available option to choose from.
            */
            AnswerOrdinal correctAnswer,
            /** A category the question belongs to. */
            Category category)
        {
            Id = id;
            Statement = statement;
            Answers = answers;
            CorrectAnswer = correctAnswer;
            Category = category;
        }

    }
}
