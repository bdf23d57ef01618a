/*
 * Asynchronous per-key store of integer colour indices: read a value, check that a key exists,
 * save a value, or increase it.
 */
using UniRx;

namespace Quadevel.Presentation.Chat.Repositories
{
    public interface ColorIndexRepository
    {
        IObservable<int> Get(string key);
        IObservable<int> Increase(string key);
        IObservable<int> Save(string key, int value);
        IObservable<bool> HasKey(string key);
    }
}
