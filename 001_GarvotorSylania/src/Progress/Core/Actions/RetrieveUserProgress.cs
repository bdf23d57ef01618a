/*
 * Action whose Execute emits the user's progress as an observable.
 */
using UniRx;
using Garvotor.Sylania.Progress.Core.Domain;

namespace Garvotor.Sylania.Progress.Core.Actions
{
    public interface RetrieveUserProgress
    {
        IObservable<UserProgress> Execute();
    }
}
