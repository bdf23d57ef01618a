/*
 * Asynchronous contract that looks up a question by category and language string, emitting a Maybe
 * that may be empty.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Bingo.Shared
{
    public interface BingoQuestionServiceGateway
    {
        IObservable<Maybe<Garvotor.Sylania.Questions.Core.Domain.Question>> Find(Category category, string language);
    }
}
