/*
 * Answers every request with the same two questions, one Geography and one Sports, and records
 * each language it is asked for. Each question has answers "a" to "d", with the second one marked
 * right.
 */
using System.Collections.Generic;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Tests.Battle
{
    /// <summary>
    /// The question server, held in memory: it records the languages asked for and answers a
    /// geography and a sports question.
    /// </summary>
    internal class QuestionServer : QuestionGateway
    {
        public readonly List<string> Languages = new List<string>();

        /// <summary>
        /// The categories are not used to filter, so choosing a category is left to the caller.
        /// </summary>
        public UniRx.IObservable<List<Question>> FindQuestions(string language, List<Category> categories)
        {
            Languages.Add(language);
            return Observable.Return(new List<Question>
            {
                Text(1, "¿Qué río?", Category.Geography),
                Text(2, "¿Quién ganó?", Category.Sports),
            });
        }

        private static Question Text(long id, string statement, Category category)
        {
            return new Question(id, statement, new List<string> { "a", "b", "c", "d" }, AnswerOrdinal.Second,
                category, QuestionType.Normal, new Dictionary<string, string>());
        }
    }
}
