/*
 * Fetches mission progress once as a UniRx stream, which may hold Nothing.
 */
using Garvotor.Sylania.Missions.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Missions.Infrastructure
{
    public interface RetrieveMissions
    {
        IObservable<Maybe<MissionProgress>> Execute();
    }
}
