// Stands in for UniRx's operators over several sequences: SelectMany, Merge, Concat, Zip, CombineLatest,
// ContinueWith.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source,
            Func<T, IObservable<TResult>> selector)
        {
            return source.Select(selector).Merge();
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source,
            Func<T, int, IObservable<TResult>> selector)
        {
            return source.Select(selector).Merge();
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source,
            IObservable<TResult> other)
        {
            return source.SelectMany(_ => other);
        }

        public static IObservable<TResult> SelectMany<T, TCollection, TResult>(this IObservable<T> source,
            Func<T, IObservable<TCollection>> collectionSelector, Func<T, TCollection, TResult> resultSelector)
        {
            return source.SelectMany(value => collectionSelector(value).Select(item => resultSelector(value, item)));
        }

        public static IObservable<TResult> SelectMany<T, TResult>(this IObservable<T> source,
            Func<T, IEnumerable<TResult>> selector)
        {
            return source.SelectMany(value => selector(value).ToObservable(Scheduler.Immediate));
        }

        public static IObservable<TResult> SelectMany<T, TCollection, TResult>(this IObservable<T> source,
            Func<T, IEnumerable<TCollection>> collectionSelector, Func<T, TCollection, TResult> resultSelector)
        {
            return source.SelectMany(value =>
                collectionSelector(value).ToObservable(Scheduler.Immediate).Select(item => resultSelector(value, item)));
        }

        /// <summary>Passes on the values of every inner sequence; completes when the outer one and all inner ones did.</summary>
        public static IObservable<T> Merge<T>(this IObservable<IObservable<T>> sources)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                var group = new CompositeDisposable();
                var outerSubscription = new SingleAssignmentDisposable();
                var active = 1;
                Action completeOne = () =>
                {
                    bool done;
                    lock (gate)
                    {
                        done = --active == 0;
                    }
                    if (done)
                    {
                        observer.OnCompleted();
                    }
                };
                group.Add(outerSubscription);
                outerSubscription.Disposable = sources.Subscribe(Observer.Create<IObservable<T>>(inner =>
                {
                    lock (gate)
                    {
                        active++;
                    }
                    var innerSubscription = new SingleAssignmentDisposable();
                    group.Add(innerSubscription);
                    // The inner sequences' values go straight to the observer with no lock.
                    // UniRx's Merge passes each one under its shared gate, so values from inner
                    // sequences on different threads can overlap here but not there.
                    innerSubscription.Disposable = inner.Subscribe(Observer.Create<T>(
                        observer.OnNext,
                        observer.OnError,
                        () =>
                        {
                            group.Remove(innerSubscription);
                            completeOne();
                        }));
                }, observer.OnError, completeOne));
                return group;
            });
        }

        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources)
        {
            return sources.ToObservable(Scheduler.Immediate).Merge();
        }

        public static IObservable<T> Merge<T>(params IObservable<T>[] sources)
        {
            return sources.ToObservable(Scheduler.Immediate).Merge();
        }

        public static IObservable<T> Merge<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            var all = new List<IObservable<T>> { first };
            all.AddRange(seconds);
            return all.Merge();
        }

        /// <summary>Subscribes to each sequence after the one before it completed.</summary>
        public static IObservable<T> Concat<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Create<T>(observer =>
            {
                var enumerator = sources.GetEnumerator();
                var serial = new SerialDisposable();
                var disposed = false;
                var running = false;
                var again = false;
                Action next = null;
                next = () =>
                {
                    // A source that completes while being subscribed asks for the next one from inside this
                    // loop: the loop goes on instead of nesting deeper.
                    if (running)
                    {
                        again = true;
                        return;
                    }
                    running = true;
                    do
                    {
                        again = false;
                        if (disposed)
                        {
                            break;
                        }
                        bool hasNext;
                        try
                        {
                            hasNext = enumerator.MoveNext();
                        }
                        catch (Exception ex)
                        {
                            observer.OnError(ex);
                            break;
                        }
                        if (!hasNext)
                        {
                            observer.OnCompleted();
                            break;
                        }
                        var current = enumerator.Current;
                        var subscription = new SingleAssignmentDisposable();
                        serial.Disposable = subscription;
                        subscription.Disposable = current.Subscribe(Observer.Create<T>(
                            observer.OnNext, observer.OnError, () => next()));
                    }
                    while (again);
                    running = false;
                };
                next();
                return Disposable.Create(() =>
                {
                    disposed = true;
                    serial.Dispose();
                    enumerator.Dispose();
                });
            });
        }

        public static IObservable<T> Concat<T>(params IObservable<T>[] sources)
        {
            return ((IEnumerable<IObservable<T>>)sources).Concat();
        }

        public static IObservable<T> Concat<T>(this IObservable<T> first, params IObservable<T>[] seconds)
        {
            var all = new List<IObservable<T>> { first };
            all.AddRange(seconds);
            return all.Concat();
        }

        /// <summary>Subscribes to each inner sequence in turn, after the one before completed.</summary>
        public static IObservable<T> Concat<T>(this IObservable<IObservable<T>> sources)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                var queue = new Queue<IObservable<T>>();
                var serial = new SerialDisposable();
                var outerSubscription = new SingleAssignmentDisposable();
                var busy = false;
                var outerDone = false;
                Action subscribeNext = null;
                subscribeNext = () =>
                {
                    IObservable<T> current;
                    lock (gate)
                    {
                        if (queue.Count == 0)
                        {
                            busy = false;
                            if (outerDone)
                            {
                                observer.OnCompleted();
                            }
                            return;
                        }
                        current = queue.Dequeue();
                    }
                    var subscription = new SingleAssignmentDisposable();
                    serial.Disposable = subscription;
                    subscription.Disposable = current.Subscribe(Observer.Create<T>(
                        observer.OnNext, observer.OnError, () => subscribeNext()));
                };
                outerSubscription.Disposable = sources.Subscribe(Observer.Create<IObservable<T>>(inner =>
                {
                    lock (gate)
                    {
                        queue.Enqueue(inner);
                        if (busy)
                        {
                            return;
                        }
                        busy = true;
                    }
                    subscribeNext();
                }, observer.OnError, () =>
                {
                    lock (gate)
                    {
                        outerDone = true;
                        if (busy)
                        {
                            return;
                        }
                    }
                    observer.OnCompleted();
                }));
                return new CompositeDisposable(outerSubscription, serial);
            });
        }

        public static IObservable<TResult> Zip<TLeft, TRight, TResult>(this IObservable<TLeft> left,
            IObservable<TRight> right, Func<TLeft, TRight, TResult> selector)
        {
            return ZipCore(new[] { left.Select(value => (object)value), right.Select(value => (object)value) },
                values => selector((TLeft)values[0], (TRight)values[1]));
        }

        public static IObservable<TResult> Zip<T1, T2, T3, TResult>(this IObservable<T1> source1,
            IObservable<T2> source2, IObservable<T3> source3, Func<T1, T2, T3, TResult> selector)
        {
            return ZipCore(new[]
                {
                    source1.Select(value => (object)value), source2.Select(value => (object)value),
                    source3.Select(value => (object)value)
                },
                values => selector((T1)values[0], (T2)values[1], (T3)values[2]));
        }

        public static IObservable<IList<T>> Zip<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Zip(new List<IObservable<T>>(sources).ToArray());
        }

        public static IObservable<IList<T>> Zip<T>(params IObservable<T>[] sources)
        {
            var boxed = new List<IObservable<object>>();
            foreach (var source in sources)
            {
                boxed.Add(source.Select(value => (object)value));
            }
            return ZipCore(boxed.ToArray(), values =>
            {
                IList<T> list = new List<T>();
                foreach (var value in values)
                {
                    list.Add((T)value);
                }
                return list;
            });
        }

        /// <summary>
        /// Pairs the n-th values of all sources in order; completes once a source completed and its queue is used
        /// up, so that no more pairs can come.
        /// </summary>
        private static IObservable<TResult> ZipCore<TResult>(IObservable<object>[] sources,
            Func<object[], TResult> selector)
        {
            return Create<TResult>(observer =>
            {
                var gate = new object();
                var count = sources.Length;
                if (count == 0)
                {
                    observer.OnCompleted();
                    return Disposable.Empty;
                }
                var queues = new Queue<object>[count];
                var done = new bool[count];
                for (var i = 0; i < count; i++)
                {
                    queues[i] = new Queue<object>();
                }
                var subscriptions = new CompositeDisposable();
                for (var i = 0; i < count; i++)
                {
                    var index = i;
                    var subscription = new SingleAssignmentDisposable();
                    subscriptions.Add(subscription);
                    subscription.Disposable = sources[i].Subscribe(Observer.Create<object>(value =>
                    {
                        object[] values = null;
                        var complete = false;
                        lock (gate)
                        {
                            queues[index].Enqueue(value);
                            if (Array.TrueForAll(queues, queue => queue.Count > 0))
                            {
                                values = new object[count];
                                for (var j = 0; j < count; j++)
                                {
                                    values[j] = queues[j].Dequeue();
                                    complete |= done[j] && queues[j].Count == 0;
                                }
                            }
                        }
                        if (values == null)
                        {
                            return;
                        }
                        TResult result;
                        try
                        {
                            result = selector(values);
                        }
                        catch (Exception ex)
                        {
                            observer.OnError(ex);
                            return;
                        }
                        observer.OnNext(result);
                        if (complete)
                        {
                            observer.OnCompleted();
                        }
                    }, observer.OnError, () =>
                    {
                        bool complete;
                        lock (gate)
                        {
                            done[index] = true;
                            complete = queues[index].Count == 0;
                        }
                        if (complete)
                        {
                            observer.OnCompleted();
                        }
                    }));
                }
                return subscriptions;
            });
        }

        public static IObservable<TResult> CombineLatest<TLeft, TRight, TResult>(this IObservable<TLeft> left,
            IObservable<TRight> right, Func<TLeft, TRight, TResult> selector)
        {
            return CombineLatestCore(
                new[] { left.Select(value => (object)value), right.Select(value => (object)value) },
                values => selector((TLeft)values[0], (TRight)values[1]));
        }

        public static IObservable<IList<T>> CombineLatest<T>(params IObservable<T>[] sources)
        {
            var boxed = new List<IObservable<object>>();
            foreach (var source in sources)
            {
                boxed.Add(source.Select(value => (object)value));
            }
            return CombineLatestCore(boxed.ToArray(), values =>
            {
                IList<T> list = new List<T>();
                foreach (var value in values)
                {
                    list.Add((T)value);
                }
                return list;
            });
        }

        /// <summary>
        /// Once every source has sent a value, sends the latest values of all on each new value; completes when
        /// all sources completed (or one completed without ever sending a value).
        /// </summary>
        private static IObservable<TResult> CombineLatestCore<TResult>(IObservable<object>[] sources,
            Func<object[], TResult> selector)
        {
            return Create<TResult>(observer =>
            {
                var gate = new object();
                var count = sources.Length;
                var latest = new object[count];
                var hasValue = new bool[count];
                var done = new bool[count];
                var subscriptions = new CompositeDisposable();
                for (var i = 0; i < count; i++)
                {
                    var index = i;
                    var subscription = new SingleAssignmentDisposable();
                    subscriptions.Add(subscription);
                    subscription.Disposable = sources[i].Subscribe(Observer.Create<object>(value =>
                    {
                        object[] values = null;
                        lock (gate)
                        {
                            latest[index] = value;
                            hasValue[index] = true;
                            if (Array.TrueForAll(hasValue, has => has))
                            {
                                values = (object[])latest.Clone();
                            }
                        }
                        if (values == null)
                        {
                            return;
                        }
                        TResult result;
                        try
                        {
                            result = selector(values);
                        }
                        catch (Exception ex)
                        {
                            observer.OnError(ex);
                            return;
                        }
                        observer.OnNext(result);
                    }, observer.OnError, () =>
                    {
                        bool complete;
                        lock (gate)
                        {
                            done[index] = true;
                            complete = !hasValue[index] || Array.TrueForAll(done, d => d);
                        }
                        if (complete)
                        {
                            observer.OnCompleted();
                        }
                    }));
                }
                return subscriptions;
            });
        }

        /// <summary>After the source completes, goes on with the sequence made from its last value.</summary>
        public static IObservable<TResult> ContinueWith<T, TResult>(this IObservable<T> source,
            Func<T, IObservable<TResult>> selector)
        {
            return Create<TResult>(observer =>
            {
                var hasValue = false;
                var last = default(T);
                var serial = new SerialDisposable();
                serial.Disposable = source.Subscribe(Observer.Create<T>(value =>
                {
                    hasValue = true;
                    last = value;
                }, observer.OnError, () =>
                {
                    if (!hasValue)
                    {
                        observer.OnCompleted();
                        return;
                    }
                    IObservable<TResult> next;
                    try
                    {
                        next = selector(last);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    serial.Disposable = next.Subscribe(observer);
                }));
                return serial;
            });
        }

        public static IObservable<TResult> ContinueWith<T, TResult>(this IObservable<T> source,
            IObservable<TResult> other)
        {
            return source.ContinueWith(_ => other);
        }
    }
}
