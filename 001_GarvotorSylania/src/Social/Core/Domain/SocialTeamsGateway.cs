/*
 * Declares a single call that reports a new level and returns an observable of Unit.
 */
using UniRx;

namespace Garvotor.Sylania.Social.Core.Domain
{
    public interface SocialTeamsGateway
    {
        IObservable<Unit> LevelUp(int newLevel);
    }
}
