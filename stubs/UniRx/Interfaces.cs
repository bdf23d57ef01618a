// Stands in for UniRx's own Rx interfaces (UniRx.IObservable, IObserver, ISubject, IConnectableObservable,
// ICancelable): on net35 System has none of them.
using System;

namespace UniRx
{
    public interface IObservable<out T>
    {
        IDisposable Subscribe(IObserver<T> observer);
    }

    public interface IObserver<in T>
    {
        void OnCompleted();
        void OnError(Exception error);
        void OnNext(T value);
    }

    public interface ISubject<in TSource, out TResult> : IObserver<TSource>, IObservable<TResult>
    {
    }

    public interface ISubject<T> : ISubject<T, T>, IObserver<T>, IObservable<T>
    {
    }

    public interface IConnectableObservable<out T> : IObservable<T>
    {
        IDisposable Connect();
    }

    public interface ICancelable : IDisposable
    {
        bool IsDisposed { get; }
    }
}
