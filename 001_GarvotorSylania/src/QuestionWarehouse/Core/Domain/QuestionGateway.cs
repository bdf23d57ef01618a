/*
 * Fetches questions for one language, restricted to a list of categories, and emits them as a
 * single list.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using System.Collections.Generic;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionWarehouse.Core.Domain
{
    public interface QuestionGateway
    {
        IObservable<List<Question>> FindQuestions(string language, List<Category> categories);
    }
}
