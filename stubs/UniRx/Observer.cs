// Stands in for UniRx's observers: Observer.Create, the Subscribe overloads (ObservableExtensions), and the
// guard every Observable.Create subscription goes through (one terminal message, nothing after it or after
// disposal, upstream disposed on the terminal message).
using System;
using System.Threading;

namespace UniRx
{
    public static class Observer
    {
        public static IObserver<T> Create<T>(Action<T> onNext)
        {
            return Create(onNext, Stubs.Throw, Stubs.Nop);
        }

        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError)
        {
            return Create(onNext, onError, Stubs.Nop);
        }

        public static IObserver<T> Create<T>(Action<T> onNext, Action onCompleted)
        {
            return Create(onNext, Stubs.Throw, onCompleted);
        }

        public static IObserver<T> Create<T>(Action<T> onNext, Action<Exception> onError, Action onCompleted)
        {
            return new AnonymousObserver<T>(onNext, onError, onCompleted);
        }

        private sealed class AnonymousObserver<T> : IObserver<T>
        {
            private readonly Action<T> onNext;
            private readonly Action<Exception> onError;
            private readonly Action onCompleted;
            private int stopped;

            public AnonymousObserver(Action<T> onNext, Action<Exception> onError, Action onCompleted)
            {
                // A null callback is swapped here for a no-op, or for a rethrow in the error case.
                // UniRx's AnonymousObserver stores the callbacks as given, so a null one fails
                // only when its message arrives.
                this.onNext = onNext ?? (Action<T>)(_ => { });
                this.onError = onError ?? Stubs.Throw;
                this.onCompleted = onCompleted ?? Stubs.Nop;
            }

            public void OnNext(T value)
            {
                if (stopped == 0)
                {
                    onNext(value);
                }
            }

            public void OnError(Exception error)
            {
                if (Interlocked.Exchange(ref stopped, 1) == 0)
                {
                    onError(error);
                }
            }

            public void OnCompleted()
            {
                if (Interlocked.Exchange(ref stopped, 1) == 0)
                {
                    onCompleted();
                }
            }
        }
    }

    internal static class Stubs
    {
        public static readonly Action Nop = () => { };

        /// <summary>An error no observer handles is thrown again where it was raised.</summary>
        public static readonly Action<Exception> Throw = ex => { throw ex; };
    }

    /// <summary>
    /// Wraps the observer of an Observable.Create subscription: passes at most one terminal message, nothing after
    /// it or after Dispose, and disposes the upstream resource on the terminal message.
    /// </summary>
    internal sealed class AutoDetachObserver<T> : IObserver<T>, ICancelable
    {
        private readonly IObserver<T> observer;
        private readonly SingleAssignmentDisposable resource = new SingleAssignmentDisposable();
        private int stopped;

        public AutoDetachObserver(IObserver<T> observer)
        {
            this.observer = observer;
        }

        public bool IsDisposed
        {
            get { return stopped != 0; }
        }

        public void SetResource(IDisposable disposable)
        {
            resource.Disposable = disposable;
        }

        public void OnNext(T value)
        {
            if (stopped != 0)
            {
                return;
            }
            var ok = false;
            try
            {
                observer.OnNext(value);
                ok = true;
            }
            finally
            {
                if (!ok)
                {
                    Dispose();
                }
            }
        }

        public void OnError(Exception error)
        {
            if (Interlocked.Exchange(ref stopped, 1) != 0)
            {
                return;
            }
            try
            {
                observer.OnError(error);
            }
            finally
            {
                resource.Dispose();
            }
        }

        public void OnCompleted()
        {
            if (Interlocked.Exchange(ref stopped, 1) != 0)
            {
                return;
            }
            try
            {
                observer.OnCompleted();
            }
            finally
            {
                resource.Dispose();
            }
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref stopped, 1);
            resource.Dispose();
        }
    }

    internal sealed class AnonymousObservable<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        public AnonymousObservable(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null)
            {
                throw new ArgumentNullException("observer");
            }
            var sink = new AutoDetachObserver<T>(observer);
            sink.SetResource(subscribe(sink) ?? Disposable.Empty);
            return sink;
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return source.Subscribe(Observer.Create<T>(_ => { }, Stubs.Throw, Stubs.Nop));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(Observer.Create(onNext, Stubs.Throw, Stubs.Nop));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext,
            Action<Exception> onError)
        {
            return source.Subscribe(Observer.Create(onNext, onError, Stubs.Nop));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, Stubs.Throw, onCompleted));
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext,
            Action<Exception> onError, Action onCompleted)
        {
            return source.Subscribe(Observer.Create(onNext, onError, onCompleted));
        }
    }
}
