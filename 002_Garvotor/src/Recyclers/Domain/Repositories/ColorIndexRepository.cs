/*
 * Declares an asynchronous store of integer values keyed by string, with reads, increments, saves
 * and existence checks, each returned as an observable.
 */
using UniRx;
namespace Recyclers.Domain.Repositories
{
    public interface ColorIndexRepository
    {
        IObservable<int> Get(string key);
        IObservable<int> Increase(string key);
        IObservable<int> Save(string key, int value);
        IObservable<bool> HasKey(string key);
    }
}
