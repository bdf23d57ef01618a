/*
 * Stores a question with its category as a name string and its correct answer as an int index.
 * From builds one from a domain Question, and ToQuestion rebuilds a Question from it. The question
 * type and the string dictionary are not stored, so ToQuestion always supplies the default
 * QuestionType and an empty dictionary.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure
{
    public class QuestionPersitible
    {
        [JsonProperty("id")]
        public long Id;
        [JsonProperty("text")]
        public string Text;
        [JsonProperty("category")]
        public string Category;
        [JsonProperty("answers")]
        public List<string> Answers;
        [JsonProperty("correct")]
        public int Correct;

        public QuestionPersitible()
        {
        }

        /// <summary>
        /// Used only by From; the enum category is kept as its name through ToString, which
        /// ToQuestion parses back.
        /// </summary>
        private QuestionPersitible(long id, string text, global::Garvotor.Sylania.Shared.Core.Domain.Category category, List<string> answers, int correct)
        {
            Id = id;
            Text = text;
            Category = category.ToString();
            Answers = answers;
            Correct = correct;
        }

        public Question ToQuestion()
        {
            // History is passed as the fallback category for a stored name that does not match the
            // enum.
            global::Garvotor.Sylania.Shared.Core.Domain.Category category = EnumEx.ToEnum<global::Garvotor.Sylania.Shared.Core.Domain.Category>(Category, global::Garvotor.Sylania.Shared.Core.Domain.Category.History);
            // Correct was stored through AnswerMethods.ToIndex in From and is turned back into an
            // answer value with AnswerMethods.ToAnswerOrdinal.
            return new Question(Id, Text, Answers, AnswerMethods.ToAnswerOrdinal(Correct), category, default(QuestionType), new Dictionary<string, string>());
        }

        public static QuestionPersitible From(Question question)
        {
            return new QuestionPersitible(question.Id, question.Statement, question.Category, question.Answers, AnswerMethods.ToIndex(question.CorrectAnswer));
        }
    }
}
