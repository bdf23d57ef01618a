// Stands in for UniRx's OnErrorRetry, DelaySubscription and RepeatSafe.
using System;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<T> OnErrorRetry<T>(this IObservable<T> source)
        {
            return source.Retry();
        }

        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source,
            Action<TException> onError)
            where TException : Exception
        {
            return source.OnErrorRetry(onError, int.MaxValue, TimeSpan.Zero);
        }

        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source,
            Action<TException> onError, TimeSpan delay)
            where TException : Exception
        {
            return source.OnErrorRetry(onError, int.MaxValue, delay);
        }

        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source,
            Action<TException> onError, int retryCount)
            where TException : Exception
        {
            return source.OnErrorRetry(onError, retryCount, TimeSpan.Zero);
        }

        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source,
            Action<TException> onError, int retryCount, TimeSpan delay)
            where TException : Exception
        {
            return source.OnErrorRetry(onError, retryCount, delay, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>
        /// On an error of type TException calls onError and subscribes again after the delay, up to retryCount
        /// subscriptions in all; then the error passes on. Other errors pass on at once.
        /// </summary>
        public static IObservable<T> OnErrorRetry<T, TException>(this IObservable<T> source,
            Action<TException> onError, int retryCount, TimeSpan delay, IScheduler delayScheduler)
            where TException : Exception
        {
            return Defer(() =>
            {
                var count = 0;
                IObservable<T> self = null;
                self = source.Catch((TException ex) =>
                {
                    onError(ex);
                    if (++count >= retryCount)
                    {
                        return Throw<T>(ex);
                    }
                    return delay == TimeSpan.Zero
                        ? self.SubscribeOn(Scheduler.CurrentThread)
                        : self.DelaySubscription(delay, delayScheduler);
                });
                return self;
            });
        }

        public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return source.DelaySubscription(dueTime, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        public static IObservable<T> DelaySubscription<T>(this IObservable<T> source, TimeSpan dueTime,
            IScheduler scheduler)
        {
            return Timer(dueTime, scheduler).SelectMany(_ => source);
        }

        /// <summary>Repeats the source while each round sends a value; a round that sends none ends the sequence.</summary>
        public static IObservable<T> RepeatSafe<T>(this IObservable<T> source)
        {
            return Create<T>(observer =>
            {
                var serial = new SerialDisposable();
                var stopped = false;
                Action subscribe = null;
                subscribe = () =>
                {
                    var gotValue = false;
                    var round = new SingleAssignmentDisposable();
                    serial.Disposable = round;
                    round.Disposable = source.Subscribe(Observer.Create<T>(value =>
                    {
                        gotValue = true;
                        observer.OnNext(value);
                    }, observer.OnError, () =>
                    {
                        if (!gotValue || stopped)
                        {
                            observer.OnCompleted();
                            return;
                        }
                        Scheduler.CurrentThread.Schedule(subscribe);
                    }));
                };
                Scheduler.CurrentThread.Schedule(subscribe);
                return Disposable.Create(() =>
                {
                    stopped = true;
                    serial.Dispose();
                });
            });
        }
    }
}
