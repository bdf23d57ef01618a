/*
 * Stores questions per language. Pop takes one question for a category, or Nothing when none is
 * left, and Clear empties one language's questions.
 */
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core
{
    public interface QuestionRepository
    {
        void Put(List<Question> questions, string language);
        Maybe<Question> Pop(Category category, string language);
        int FindQuantityFor(Category category, string language);
        void Clear(string language);
    }
}
