/*
 * Declares a view that is created lazily and asynchronously, and reports whether it already
 * exists.
 */
using System;
using UniRx;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public interface ILazyInitAsync
    {
        bool Instantiated { get; }
        IObservable<Unit> InstantiateAsync();
        Type GetViewType();
    }
}
