/*
 * Source of battle questions. Find emits a Maybe of a question for a category and language;
 * Refresh takes only a language.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.BattleMode.Shared
{
    public interface BattleQuestionServiceGateway
    {
        IObservable<Maybe<Question>> Find(Category category, string language);

        IObservable<Unit> Refresh(string language);
    }
}
