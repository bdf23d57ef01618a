/*
 * Source of classic mode questions: Refresh takes a language, and Find emits a Maybe of a question
 * for a category and language.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.ClassicMode.Shared
{
    public interface ClassicQuestionServiceGateway
    {
        IObservable<Unit> Refresh(string language);

        IObservable<Maybe<Question>> Find(Category category, string language);
    }
}
