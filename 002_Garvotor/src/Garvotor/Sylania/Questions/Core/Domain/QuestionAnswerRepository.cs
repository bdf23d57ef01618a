/*
 * Records answers as correct or incorrect booleans, clears them, and returns them as Answer items.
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
