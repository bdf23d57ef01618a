/*
 * Keeps answer results in memory, in insertion order. GetAnswers returns the live list, so later
 * Add or Clear calls are visible through it.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using System.Collections.Generic;

namespace Garvotor.Sylania.Questions.Core.Infraestructure
{
    public class InMemoryQuestionAnswerRepository : QuestionAnswerRepository
    {

        private readonly List<Answer> anwers = new List<Answer>();


        public void Add(bool isCorrect)
        {
            anwers.Add(new Answer(isCorrect));
        }

        public void Clear()
        {
            anwers.Clear();
        }

        public IEnumerable<Answer> GetAnswers()
        {
            return anwers;
        }
    }
}
