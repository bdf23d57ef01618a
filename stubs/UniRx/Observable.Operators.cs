// Stands in for UniRx's single-source operators: Select, Where, Do and its kin, Catch, Finally, First/Last/Single,
// Take/Skip, DistinctUntilChanged, Scan, Aggregate, Pairwise, StartWith, DefaultIfEmpty, ToArray/ToList, Retry.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>
    /// This stub defines no Equals, GetHashCode or ToString of its own, so equality falls back to
    /// the default struct comparison. UniRx's Pair implements IEquatable and overrides these
    /// members.
    /// </summary>
    public struct Pair<T>
    {
        private readonly T previous;
        private readonly T current;

        public Pair(T previous, T current)
        {
            this.previous = previous;
            this.current = current;
        }

        public T Previous
        {
            get { return previous; }
        }

        public T Current
        {
            get { return current; }
        }
    }

    public static partial class Observable
    {
        public static IObservable<T> AsObservable<T>(this IObservable<T> source)
        {
            return Create<T>(observer => source.Subscribe(observer));
        }

        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source)
        {
            return source.Select(_ => Unit.Default);
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source, Func<T, TResult> selector)
        {
            return source.Select((value, index) => selector(value));
        }

        public static IObservable<TResult> Select<T, TResult>(this IObservable<T> source,
            Func<T, int, TResult> selector)
        {
            return Create<TResult>(observer =>
            {
                var index = 0;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    TResult result;
                    try
                    {
                        result = selector(value, index++);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    observer.OnNext(result);
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.Where((value, index) => predicate(value));
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, int, bool> predicate)
        {
            return Create<T>(observer =>
            {
                var index = 0;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    bool passes;
                    try
                    {
                        passes = predicate(value, index++);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    if (passes)
                    {
                        observer.OnNext(value);
                    }
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<TResult> Cast<T, TResult>(this IObservable<T> source)
        {
            return source.Select(value => (TResult)(object)value);
        }

        public static IObservable<TResult> OfType<T, TResult>(this IObservable<T> source)
        {
            return source.Where(value => value is TResult).Select(value => (TResult)(object)value);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, IObserver<T> observer)
        {
            return source.Do(observer.OnNext, observer.OnError, observer.OnCompleted);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Do(onNext, _ => { }, Stubs.Nop);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError)
        {
            return source.Do(onNext, onError, Stubs.Nop);
        }

        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Do(onNext, _ => { }, onCompleted);
        }

        /// <summary>Calls the actions before passing each message on; an action that throws turns into OnError.</summary>
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext, Action<Exception> onError,
            Action onCompleted)
        {
            return Create<T>(observer => source.Subscribe(Observer.Create<T>(value =>
            {
                try
                {
                    onNext(value);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                observer.OnNext(value);
            }, error =>
            {
                try
                {
                    onError(error);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                observer.OnError(error);
            }, () =>
            {
                try
                {
                    onCompleted();
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                observer.OnCompleted();
            })));
        }

        public static IObservable<T> DoOnError<T>(this IObservable<T> source, Action<Exception> onError)
        {
            return source.Do(_ => { }, onError, Stubs.Nop);
        }

        public static IObservable<T> DoOnCompleted<T>(this IObservable<T> source, Action onCompleted)
        {
            return source.Do(_ => { }, _ => { }, onCompleted);
        }

        public static IObservable<T> DoOnTerminate<T>(this IObservable<T> source, Action onTerminate)
        {
            return source.Do(_ => { }, _ => onTerminate(), onTerminate);
        }

        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action onSubscribe)
        {
            return Create<T>(observer =>
            {
                try
                {
                    onSubscribe();
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return Disposable.Empty;
                }
                return source.Subscribe(observer);
            });
        }

        /// <summary>Calls the action once, after OnError or OnCompleted was passed on, or on disposal.</summary>
        public static IObservable<T> Finally<T>(this IObservable<T> source, Action finallyAction)
        {
            return Create<T>(observer =>
            {
                var called = 0;
                Action callOnce = () =>
                {
                    if (System.Threading.Interlocked.Exchange(ref called, 1) == 0)
                    {
                        finallyAction();
                    }
                };
                IDisposable subscription;
                try
                {
                    subscription = source.Subscribe(Observer.Create<T>(observer.OnNext, error =>
                    {
                        try
                        {
                            observer.OnError(error);
                        }
                        finally
                        {
                            callOnce();
                        }
                    }, () =>
                    {
                        try
                        {
                            observer.OnCompleted();
                        }
                        finally
                        {
                            callOnce();
                        }
                    }));
                }
                catch
                {
                    callOnce();
                    throw;
                }
                return Disposable.Create(() =>
                {
                    try
                    {
                        subscription.Dispose();
                    }
                    finally
                    {
                        callOnce();
                    }
                });
            });
        }

        /// <summary>On an error of type TException, goes on with the sequence the handler gives.</summary>
        public static IObservable<T> Catch<T, TException>(this IObservable<T> source,
            Func<TException, IObservable<T>> errorHandler)
            where TException : Exception
        {
            return Create<T>(observer =>
            {
                var serial = new SerialDisposable();
                var first = new SingleAssignmentDisposable();
                serial.Disposable = first;
                first.Disposable = source.Subscribe(Observer.Create<T>(observer.OnNext, error =>
                {
                    var matched = error as TException;
                    if (matched == null)
                    {
                        observer.OnError(error);
                        return;
                    }
                    IObservable<T> next;
                    try
                    {
                        next = errorHandler(matched);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    serial.Disposable = (next ?? Empty<T>()).Subscribe(observer);
                }, observer.OnCompleted));
                return serial;
            });
        }

        public static IObservable<T> Catch<T>(this IEnumerable<IObservable<T>> sources)
        {
            return Defer(() =>
            {
                IObservable<T> result = null;
                // This stub copies every source into a list at subscription and chains them from
                // the last one backwards, so the sequence of sources is enumerated in full before
                // anything is subscribed. UniRx instead steps through the enumerator and takes the
                // next source only when the current one fails.
                var list = new List<IObservable<T>>(sources);
                for (var i = list.Count - 1; i >= 0; i--)
                {
                    var current = list[i];
                    var rest = result;
                    result = rest == null ? current : current.Catch((Exception _) => rest);
                }
                return result ?? Empty<T>();
            });
        }

        public static IObservable<T> CatchIgnore<T>(this IObservable<T> source)
        {
            return source.Catch((Exception _) => Empty<T>());
        }

        public static IObservable<T> CatchIgnore<T, TException>(this IObservable<T> source,
            Action<TException> errorAction)
            where TException : Exception
        {
            return source.Catch((TException ex) =>
            {
                errorAction(ex);
                return Empty<T>();
            });
        }

        public static IObservable<T> Retry<T>(this IObservable<T> source)
        {
            return RepeatInfinite(source).Catch();
        }

        public static IObservable<T> Retry<T>(this IObservable<T> source, int retryCount)
        {
            var sources = new List<IObservable<T>>();
            for (var i = 0; i < retryCount; i++)
            {
                sources.Add(source);
            }
            return sources.Catch();
        }

        public static IObservable<T> First<T>(this IObservable<T> source)
        {
            return source.FirstCore(_ => true, false);
        }

        public static IObservable<T> First<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.FirstCore(predicate, false);
        }

        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source)
        {
            return source.FirstCore(_ => true, true);
        }

        public static IObservable<T> FirstOrDefault<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.FirstCore(predicate, true);
        }

        private static IObservable<T> FirstCore<T>(this IObservable<T> source, Func<T, bool> predicate,
            bool useDefault)
        {
            return Create<T>(observer =>
            {
                // Set before the value goes on, so a value the observer itself causes upstream is not passed as well.
                var published = false;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    bool passes;
                    try
                    {
                        passes = !published && predicate(value);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    if (passes)
                    {
                        published = true;
                        observer.OnNext(value);
                        observer.OnCompleted();
                    }
                }, observer.OnError, () =>
                {
                    if (useDefault)
                    {
                        observer.OnNext(default(T));
                        observer.OnCompleted();
                    }
                    else
                    {
                        observer.OnError(new InvalidOperationException("sequence is empty"));
                    }
                }));
            });
        }

        public static IObservable<T> Last<T>(this IObservable<T> source)
        {
            return source.LastCore(_ => true, false);
        }

        public static IObservable<T> Last<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.LastCore(predicate, false);
        }

        public static IObservable<T> LastOrDefault<T>(this IObservable<T> source)
        {
            return source.LastCore(_ => true, true);
        }

        public static IObservable<T> LastOrDefault<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.LastCore(predicate, true);
        }

        private static IObservable<T> LastCore<T>(this IObservable<T> source, Func<T, bool> predicate,
            bool useDefault)
        {
            return Create<T>(observer =>
            {
                var hasValue = false;
                var last = default(T);
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    bool passes;
                    try
                    {
                        passes = predicate(value);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    if (passes)
                    {
                        hasValue = true;
                        last = value;
                    }
                }, observer.OnError, () =>
                {
                    if (hasValue || useDefault)
                    {
                        observer.OnNext(last);
                        observer.OnCompleted();
                    }
                    else
                    {
                        observer.OnError(new InvalidOperationException("sequence is empty"));
                    }
                }));
            });
        }

        public static IObservable<T> Single<T>(this IObservable<T> source)
        {
            return source.SingleCore(_ => true, false);
        }

        public static IObservable<T> Single<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return source.SingleCore(predicate, false);
        }

        private static IObservable<T> SingleCore<T>(this IObservable<T> source, Func<T, bool> predicate,
            bool useDefault)
        {
            return Create<T>(observer =>
            {
                var hasValue = false;
                var single = default(T);
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    bool passes;
                    try
                    {
                        passes = predicate(value);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    if (!passes)
                    {
                        return;
                    }
                    if (hasValue)
                    {
                        observer.OnError(new InvalidOperationException("sequence contains more than one element"));
                        return;
                    }
                    hasValue = true;
                    single = value;
                }, observer.OnError, () =>
                {
                    if (hasValue || useDefault)
                    {
                        observer.OnNext(single);
                        observer.OnCompleted();
                    }
                    else
                    {
                        observer.OnError(new InvalidOperationException("sequence is empty"));
                    }
                }));
            });
        }

        public static IObservable<T> Take<T>(this IObservable<T> source, int count)
        {
            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("count");
            }
            if (count == 0)
            {
                return Empty<T>();
            }
            return Create<T>(observer =>
            {
                var remaining = count;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    if (remaining <= 0)
                    {
                        return;
                    }
                    remaining--;
                    observer.OnNext(value);
                    if (remaining == 0)
                    {
                        observer.OnCompleted();
                    }
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Create<T>(observer => source.Subscribe(Observer.Create<T>(value =>
            {
                bool passes;
                try
                {
                    passes = predicate(value);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                if (passes)
                {
                    observer.OnNext(value);
                }
                else
                {
                    observer.OnCompleted();
                }
            }, observer.OnError, observer.OnCompleted)));
        }

        /// <summary>Passes the source's values until the other sequence sends a value.</summary>
        public static IObservable<T> TakeUntil<T, TOther>(this IObservable<T> source, IObservable<TOther> other)
        {
            return Create<T>(observer =>
            {
                var otherSubscription = new SingleAssignmentDisposable();
                otherSubscription.Disposable = other.Subscribe(Observer.Create<TOther>(
                    _ => observer.OnCompleted(), observer.OnError, () => otherSubscription.Dispose()));
                var sourceSubscription = source.Subscribe(observer);
                return new CompositeDisposable(otherSubscription, sourceSubscription);
            });
        }

        public static IObservable<T> Skip<T>(this IObservable<T> source, int count)
        {
            // A negative count is not checked here and simply lets every value through, unlike
            // UniRx, which throws ArgumentOutOfRangeException for a count below zero.
            return source.Where((value, index) => index >= count);
        }

        public static IObservable<T> DistinctUntilChanged<T>(this IObservable<T> source)
        {
            return source.DistinctUntilChanged(value => value);
        }

        public static IObservable<T> DistinctUntilChanged<T, TKey>(this IObservable<T> source,
            Func<T, TKey> keySelector)
        {
            return Create<T>(observer =>
            {
                var hasKey = false;
                var lastKey = default(TKey);
                var comparer = EqualityComparer<TKey>.Default;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    TKey key;
                    try
                    {
                        key = keySelector(value);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    if (hasKey && comparer.Equals(lastKey, key))
                    {
                        return;
                    }
                    hasKey = true;
                    lastKey = key;
                    observer.OnNext(value);
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<T> Distinct<T>(this IObservable<T> source)
        {
            return Create<T>(observer =>
            {
                var seen = new HashSet<T>();
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    if (seen.Add(value))
                    {
                        observer.OnNext(value);
                    }
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<T> Scan<T>(this IObservable<T> source, Func<T, T, T> accumulator)
        {
            return Create<T>(observer =>
            {
                var hasValue = false;
                var accumulation = default(T);
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    try
                    {
                        accumulation = hasValue ? accumulator(accumulation, value) : value;
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    hasValue = true;
                    observer.OnNext(accumulation);
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<TAccumulate> Scan<T, TAccumulate>(this IObservable<T> source, TAccumulate seed,
            Func<TAccumulate, T, TAccumulate> accumulator)
        {
            return Create<TAccumulate>(observer =>
            {
                var accumulation = seed;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    try
                    {
                        accumulation = accumulator(accumulation, value);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    observer.OnNext(accumulation);
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<T> Aggregate<T>(this IObservable<T> source, Func<T, T, T> accumulator)
        {
            return source.Scan(accumulator).Last();
        }

        public static IObservable<TAccumulate> Aggregate<T, TAccumulate>(this IObservable<T> source,
            TAccumulate seed, Func<TAccumulate, T, TAccumulate> accumulator)
        {
            return source.Scan(seed, accumulator).StartWith(seed).Last();
        }

        public static IObservable<TResult> Aggregate<T, TAccumulate, TResult>(this IObservable<T> source,
            TAccumulate seed, Func<TAccumulate, T, TAccumulate> accumulator, Func<TAccumulate, TResult> resultSelector)
        {
            return source.Aggregate(seed, accumulator).Select(resultSelector);
        }

        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source)
        {
            return source.Pairwise((previous, current) => new Pair<T>(previous, current));
        }

        public static IObservable<TResult> Pairwise<T, TResult>(this IObservable<T> source,
            Func<T, T, TResult> selector)
        {
            return Create<TResult>(observer =>
            {
                var hasPrevious = false;
                var previous = default(T);
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    if (!hasPrevious)
                    {
                        hasPrevious = true;
                        previous = value;
                        return;
                    }
                    TResult result;
                    try
                    {
                        result = selector(previous, value);
                    }
                    catch (Exception ex)
                    {
                        observer.OnError(ex);
                        return;
                    }
                    previous = value;
                    observer.OnNext(result);
                }, observer.OnError, observer.OnCompleted));
            });
        }

        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value)
        {
            return Concat(Return(value), source);
        }

        public static IObservable<T> StartWith<T>(this IObservable<T> source, params T[] values)
        {
            return Concat(values.ToObservable(Scheduler.Immediate), source);
        }

        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source)
        {
            return source.DefaultIfEmpty(default(T));
        }

        public static IObservable<T> DefaultIfEmpty<T>(this IObservable<T> source, T defaultValue)
        {
            return Create<T>(observer =>
            {
                var hasValue = false;
                return source.Subscribe(Observer.Create<T>(value =>
                {
                    hasValue = true;
                    observer.OnNext(value);
                }, observer.OnError, () =>
                {
                    if (!hasValue)
                    {
                        observer.OnNext(defaultValue);
                    }
                    observer.OnCompleted();
                }));
            });
        }

        public static IObservable<IList<T>> ToList<T>(this IObservable<T> source)
        {
            return Create<IList<T>>(observer =>
            {
                var list = new List<T>();
                return source.Subscribe(Observer.Create<T>(list.Add, observer.OnError, () =>
                {
                    observer.OnNext(list);
                    observer.OnCompleted();
                }));
            });
        }

        public static IObservable<T[]> ToArray<T>(this IObservable<T> source)
        {
            return source.ToList().Select(list => new List<T>(list).ToArray());
        }
    }
}
