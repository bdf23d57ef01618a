/*
 * Stores answers as bare correctness flags that can be cleared and enumerated back as Answer
 * items.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Questions.Core.Domain
{
    public interface QuestionAnswerRepository
    {
        void Add(bool isCorrect);

        void Clear();

        IEnumerable<Answer> GetAnswers();
    }
}
