/*
 * Fetches the user's progress once as a UniRx stream.
 */
using Garvotor.Sylania.Progress.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Progress.Infrastructure
{
    public interface RetrieveUserProgress
    {
        IObservable<UserProgress> Execute();
    }
}
