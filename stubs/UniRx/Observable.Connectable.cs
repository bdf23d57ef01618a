// Stands in for UniRx's sharing operators: Multicast, Publish, RefCount, Share.
using System;

namespace UniRx
{
    public static partial class Observable
    {
        public static IConnectableObservable<T> Multicast<T>(this IObservable<T> source, ISubject<T> subject)
        {
            return new ConnectableObservable<T>(source, subject);
        }

        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source)
        {
            return source.Multicast(new Subject<T>());
        }

        public static IConnectableObservable<T> Publish<T>(this IObservable<T> source, T initialValue)
        {
            return source.Multicast(new BehaviorSubject<T>(initialValue));
        }

        /// <summary>Connects with the first subscriber and disconnects when the last one leaves.</summary>
        public static IObservable<T> RefCount<T>(this IConnectableObservable<T> source)
        {
            var gate = new object();
            var count = 0;
            IDisposable connection = null;
            return Create<T>(observer =>
            {
                var subscription = source.Subscribe(observer);
                lock (gate)
                {
                    if (++count == 1)
                    {
                        connection = source.Connect();
                    }
                }
                return Disposable.Create(() =>
                {
                    subscription.Dispose();
                    lock (gate)
                    {
                        if (--count == 0)
                        {
                            connection.Dispose();
                        }
                    }
                });
            });
        }

        public static IObservable<T> Share<T>(this IObservable<T> source)
        {
            return source.Publish().RefCount();
        }

        private sealed class ConnectableObservable<T> : IConnectableObservable<T>
        {
            private readonly object gate = new object();
            private readonly IObservable<T> source;
            private readonly ISubject<T> subject;
            private Connection connection;

            public ConnectableObservable(IObservable<T> source, ISubject<T> subject)
            {
                this.source = source.AsObservable();
                this.subject = subject;
            }

            public IDisposable Connect()
            {
                lock (gate)
                {
                    if (connection == null)
                    {
                        connection = new Connection(this);
                        connection.Start();
                    }
                    return connection;
                }
            }

            public IDisposable Subscribe(IObserver<T> observer)
            {
                return subject.Subscribe(observer);
            }

            private sealed class Connection : IDisposable
            {
                private readonly ConnectableObservable<T> parent;
                private readonly SingleAssignmentDisposable subscription = new SingleAssignmentDisposable();

                public Connection(ConnectableObservable<T> parent)
                {
                    this.parent = parent;
                }

                public void Start()
                {
                    subscription.Disposable = parent.source.Subscribe(parent.subject);
                }

                public void Dispose()
                {
                    lock (parent.gate)
                    {
                        if (parent.connection == this)
                        {
                            parent.connection = null;
                        }
                    }
                    subscription.Dispose();
                }
            }
        }
    }
}
