/*
 * Finds an Elo rating with no arguments; the result may be absent.
 */
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Rating.Core.Domain
{
    public interface EloRatingGateway
    {
        IObservable<Maybe<PlayerEloRating>> Find();
    }
}
