/*
 * Declares the local question store, kept per language. It supports bulk insert, popping one
 * question for a category as a Maybe, counting stock, and clearing a language.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;


namespace Garvotor.Sylania.Questions.Core.Domain
{
    public interface QuestionRepository
    {
        void Put(List<Question> questions, string language);

        Maybe<Question> Pop(Category category, string language);

        int FindQuantityFor(Category category, string language);

        void Clear(string language);
    }
}
