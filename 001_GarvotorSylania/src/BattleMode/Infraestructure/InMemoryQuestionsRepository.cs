/*
 * Keeps questions in one in-memory list that ignores the language arguments. Put appends to the
 * list, Pop takes questions out by category, FindQuantityFor counts them, and Clear drops them
 * all.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class InMemoryQuestionsRepository : QuestionRepository
    {
        private List<Question> questions = new List<Question>();

        public void Put(List<Question> questions, string language)
        {
            this.questions.AddRange(questions);
        }

        public Maybe<Question> Pop(Category category, string language)
        {
            // FindIndex returns the first match, so one category's questions come out in the order
            // they were added; if none match, the result is Nothing.
            var index = questions.FindIndex(q => q.Category.Equals(category));
            if (index == -1)
            {
                return Maybe<Question>.Nothing;
            }
            // The question is wrapped before RemoveAt, because removing it first would shift a
            // different question to this index.
            var question = questions[index].ToMaybe();
            questions.RemoveAt(index);
            return question;
        }

        public int FindQuantityFor(Category category, string language)
        {
            return questions.Count(question => question.Category == category);
        }

        public void Clear(string language)
        {
            // Clear assigns a new list instead of emptying the old one.
            questions = new List<Question>();
        }
    }
}
