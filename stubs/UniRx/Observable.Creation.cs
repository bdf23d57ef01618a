// Stands in for UniRx's Observable factory methods: Create, CreateWithState, Return, ReturnUnit, Empty,
// Throw, Defer, Start, Repeat of a source, ToObservable of a sequence.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> Create<T>(Func<IObserver<T>, IDisposable> subscribe)
        {
            if (subscribe == null)
            {
                throw new ArgumentNullException("subscribe");
            }
            return new AnonymousObservable<T>(subscribe);
        }

        public static IObservable<T> CreateWithState<T, TState>(TState state,
            Func<TState, IObserver<T>, IDisposable> subscribe)
        {
            return Create<T>(observer => subscribe(state, observer));
        }

        public static IObservable<T> Return<T>(T value)
        {
            return Return(value, Scheduler.DefaultSchedulers.ConstantTimeOperations);
        }

        public static IObservable<T> Return<T>(T value, IScheduler scheduler)
        {
            return Create<T>(observer => scheduler.Schedule(() =>
            {
                observer.OnNext(value);
                observer.OnCompleted();
            }));
        }

        public static IObservable<Unit> ReturnUnit()
        {
            return Return(Unit.Default);
        }

        public static IObservable<T> Empty<T>()
        {
            return Empty<T>(Scheduler.DefaultSchedulers.ConstantTimeOperations);
        }

        public static IObservable<T> Empty<T>(IScheduler scheduler)
        {
            return Create<T>(observer => scheduler.Schedule(observer.OnCompleted));
        }

        public static IObservable<T> Throw<T>(Exception error)
        {
            return Throw<T>(error, Scheduler.DefaultSchedulers.ConstantTimeOperations);
        }

        public static IObservable<T> Throw<T>(Exception error, IScheduler scheduler)
        {
            return Create<T>(observer => scheduler.Schedule(() => observer.OnError(error)));
        }

        /// <summary>Calls the factory anew for each subscription; an exception it throws becomes OnError.</summary>
        public static IObservable<T> Defer<T>(Func<IObservable<T>> observableFactory)
        {
            return Create<T>(observer =>
            {
                IObservable<T> source;
                try
                {
                    source = observableFactory();
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return Disposable.Empty;
                }
                return (source ?? Empty<T>()).Subscribe(observer);
            });
        }

        public static IObservable<T> Start<T>(Func<T> function)
        {
            return Start(function, Scheduler.DefaultSchedulers.AsyncConversions);
        }

        /// <summary>Runs the function once, on the scheduler, and sends its result (or error) to every subscriber.</summary>
        public static IObservable<T> Start<T>(Func<T> function, IScheduler scheduler)
        {
            var subject = new AsyncSubject<T>();
            scheduler.Schedule(() =>
            {
                T result;
                try
                {
                    result = function();
                }
                catch (Exception ex)
                {
                    subject.OnError(ex);
                    return;
                }
                subject.OnNext(result);
                subject.OnCompleted();
            });
            return subject.AsObservable();
        }

        public static IObservable<Unit> Start(Action action)
        {
            return Start(action, Scheduler.DefaultSchedulers.AsyncConversions);
        }

        public static IObservable<Unit> Start(Action action, IScheduler scheduler)
        {
            return Start(() =>
            {
                action();
                return Unit.Default;
            }, scheduler);
        }

        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source)
        {
            return ToObservable(source, Scheduler.DefaultSchedulers.Iteration);
        }

        public static IObservable<T> ToObservable<T>(this IEnumerable<T> source, IScheduler scheduler)
        {
            return Create<T>(observer => scheduler.Schedule(() =>
            {
                var items = new List<T>();
                try
                {
                    // This stub reads the whole sequence into a list before sending anything, so
                    // no value goes out if enumeration throws partway. UniRx instead sends each
                    // item as the enumerator yields it, so items read before the exception arrive
                    // ahead of the OnError.
                    items.AddRange(source);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    return;
                }
                foreach (var item in items)
                {
                    observer.OnNext(item);
                }
                observer.OnCompleted();
            }));
        }

        public static IObservable<T> Repeat<T>(this IObservable<T> source)
        {
            return RepeatInfinite(source).Concat();
        }

        private static IEnumerable<IObservable<T>> RepeatInfinite<T>(IObservable<T> source)
        {
            while (true)
            {
                yield return source;
            }
        }
    }
}
