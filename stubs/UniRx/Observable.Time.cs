// Stands in for UniRx's time operators on a scheduler: Timer, Interval, Delay, Throttle, ThrottleFirst, Timeout,
// ObserveOn, SubscribeOn. Without a scheduler they take Scheduler.DefaultSchedulers.TimeBasedOperations.
using System;
using System.Collections.Generic;

namespace UniRx
{
    public static partial class Observable
    {
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Timer(dueTime, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        public static IObservable<long> Timer(TimeSpan dueTime, IScheduler scheduler)
        {
            return Create<long>(observer => scheduler.Schedule(Scheduler.Normalize(dueTime), () =>
            {
                observer.OnNext(0);
                observer.OnCompleted();
            }));
        }

        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period)
        {
            return Timer(dueTime, period, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>Sends 0 after dueTime, then 1, 2, ... every period, until disposed.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime, TimeSpan period, IScheduler scheduler)
        {
            return Create<long>(observer =>
            {
                var serial = new SerialDisposable();
                var count = 0L;
                Action tick = null;
                tick = () =>
                {
                    observer.OnNext(count++);
                    if (!serial.IsDisposed)
                    {
                        serial.Disposable = scheduler.Schedule(Scheduler.Normalize(period), tick);
                    }
                };
                serial.Disposable = scheduler.Schedule(Scheduler.Normalize(dueTime), tick);
                return serial;
            });
        }

        public static IObservable<long> Interval(TimeSpan period)
        {
            return Timer(period, period, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        public static IObservable<long> Interval(TimeSpan period, IScheduler scheduler)
        {
            return Timer(period, period, scheduler);
        }

        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return source.Delay(dueTime, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>Sends each value and the completion dueTime later; an error passes at once.</summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var group = new CompositeDisposable();
                Action<Action> later = action =>
                {
                    var scheduled = new SingleAssignmentDisposable();
                    group.Add(scheduled);
                    scheduled.Disposable = scheduler.Schedule(Scheduler.Normalize(dueTime), () =>
                    {
                        group.Remove(scheduled);
                        action();
                    });
                };
                var subscription = source.Subscribe(Observer.Create<T>(
                    value => later(() => observer.OnNext(value)),
                    observer.OnError,
                    () => later(observer.OnCompleted)));
                group.Add(subscription);
                return group;
            });
        }

        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return source.Throttle(dueTime, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>Sends a value only once dueTime passed without a newer one; on completion sends the pending one.</summary>
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                var pending = new SerialDisposable();
                var hasValue = false;
                var latest = default(T);
                var id = 0L;
                var subscription = source.Subscribe(Observer.Create<T>(value =>
                {
                    long current;
                    lock (gate)
                    {
                        hasValue = true;
                        latest = value;
                        current = ++id;
                    }
                    pending.Disposable = scheduler.Schedule(Scheduler.Normalize(dueTime), () =>
                    {
                        lock (gate)
                        {
                            if (!hasValue || id != current)
                            {
                                return;
                            }
                            hasValue = false;
                        }
                        observer.OnNext(value);
                    });
                }, error =>
                {
                    pending.Dispose();
                    observer.OnError(error);
                }, () =>
                {
                    pending.Dispose();
                    bool send;
                    T value;
                    lock (gate)
                    {
                        send = hasValue;
                        value = latest;
                        hasValue = false;
                    }
                    if (send)
                    {
                        observer.OnNext(value);
                    }
                    observer.OnCompleted();
                }));
                return new CompositeDisposable(subscription, pending);
            });
        }

        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return source.ThrottleFirst(dueTime, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>Sends a value, then ignores the values that follow within dueTime.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan dueTime,
            IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var open = true;
                var timer = new SerialDisposable();
                var subscription = source.Subscribe(Observer.Create<T>(value =>
                {
                    if (!open)
                    {
                        return;
                    }
                    open = false;
                    observer.OnNext(value);
                    timer.Disposable = scheduler.Schedule(Scheduler.Normalize(dueTime), () => open = true);
                }, observer.OnError, observer.OnCompleted));
                return new CompositeDisposable(subscription, timer);
            });
        }

        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime)
        {
            return source.Timeout(dueTime, Scheduler.DefaultSchedulers.TimeBasedOperations);
        }

        /// <summary>Fails with a TimeoutException when dueTime passes after the subscription or the last value.</summary>
        public static IObservable<T> Timeout<T>(this IObservable<T> source, TimeSpan dueTime, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                var timer = new SerialDisposable();
                var id = 0L;
                var finished = false;
                Action startTimer = () =>
                {
                    long current;
                    lock (gate)
                    {
                        current = ++id;
                    }
                    timer.Disposable = scheduler.Schedule(Scheduler.Normalize(dueTime), () =>
                    {
                        lock (gate)
                        {
                            if (finished || id != current)
                            {
                                return;
                            }
                            finished = true;
                        }
                        observer.OnError(new TimeoutException());
                    });
                };
                Func<bool> stillRunning = () =>
                {
                    lock (gate)
                    {
                        return !finished;
                    }
                };
                startTimer();
                var subscription = source.Subscribe(Observer.Create<T>(value =>
                {
                    if (!stillRunning())
                    {
                        return;
                    }
                    observer.OnNext(value);
                    startTimer();
                }, error =>
                {
                    lock (gate)
                    {
                        if (finished)
                        {
                            return;
                        }
                        finished = true;
                    }
                    timer.Dispose();
                    observer.OnError(error);
                }, () =>
                {
                    lock (gate)
                    {
                        if (finished)
                        {
                            return;
                        }
                        finished = true;
                    }
                    timer.Dispose();
                    observer.OnCompleted();
                }));
                return new CompositeDisposable(subscription, timer);
            });
        }

        /// <summary>Sends every message through the scheduler, keeping their order.</summary>
        public static IObservable<T> ObserveOn<T>(this IObservable<T> source, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var gate = new object();
                var queue = new Queue<Action>();
                var draining = false;
                var pendingDrain = new SerialDisposable();
                var group = new CompositeDisposable(pendingDrain);
                Action drain = () =>
                {
                    while (true)
                    {
                        Action next;
                        lock (gate)
                        {
                            if (queue.Count == 0)
                            {
                                draining = false;
                                return;
                            }
                            next = queue.Dequeue();
                        }
                        if (group.IsDisposed)
                        {
                            return;
                        }
                        next();
                    }
                };
                Action<Action> post = action =>
                {
                    lock (gate)
                    {
                        queue.Enqueue(action);
                        if (draining)
                        {
                            return;
                        }
                        draining = true;
                    }
                    pendingDrain.Disposable = scheduler.Schedule(drain);
                };
                group.Add(source.Subscribe(Observer.Create<T>(
                    value => post(() => observer.OnNext(value)),
                    error => post(() => observer.OnError(error)),
                    () => post(observer.OnCompleted))));
                return group;
            });
        }

        /// <summary>Subscribes to the source on the scheduler.</summary>
        public static IObservable<T> SubscribeOn<T>(this IObservable<T> source, IScheduler scheduler)
        {
            return Create<T>(observer =>
            {
                var scheduled = new SingleAssignmentDisposable();
                var subscription = new SerialDisposable();
                subscription.Disposable = scheduled;
                scheduled.Disposable = scheduler.Schedule(() => subscription.Disposable = source.Subscribe(observer));
                return subscription;
            });
        }
    }
}
