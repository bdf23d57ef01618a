/*
 * Declares the remote source that fetches questions for one language and a list of categories as
 * an observable.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using UniRx;
using System.Collections.Generic;

namespace Garvotor.Sylania.Questions.Core.Domain
{
    public interface QuestionGateway
    {
        IObservable<List<Question>> FindQuestions(string language, List<Category> categories);
    }
}
