/*
 * Describes a view that is created on demand: Instantiated reports whether creation has happened,
 * InstantiateAsync performs it as an observable of Unit, and GetViewType identifies the view.
 */
using System;
using Garvotor.Sylania.Loader.UnityDelivery.Views;
using Garvotor.Sylania.Shared.UnityDelivery;
using UniRx;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public interface ILazyInitAsync
    {
        bool Instantiated { get; }
        IObservable<Unit> InstantiateAsync ();
        Type GetViewType ();
    }
}
