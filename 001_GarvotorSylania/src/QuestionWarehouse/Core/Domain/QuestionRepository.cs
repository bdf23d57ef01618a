/*
 * Question store keyed by language. Put adds a list, and Pop returns one question for a category
 * as a Maybe. FindQuantityFor counts a category's questions, and Clear empties a language.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using System.Collections.Generic;
using Functional.Maybe;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionWarehouse.Core.Domain
{
    public interface QuestionRepository
    {
        void Put(List<Question> questions, string language);
        Maybe<Question> Pop(Category category, string language);
        int FindQuantityFor(Category category, string language);
        void Clear(string language);
    }
}
