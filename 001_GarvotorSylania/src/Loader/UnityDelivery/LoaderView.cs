/*
 * Wraps an observable with loader behaviour and marks when loading begins and ends.
 */
using UniRx;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public interface LoaderView
    {
        IObservable<T> SetupObservable<T>(IObservable<T> source);
        void Begin();
        void End();
    }
}
