// Stands in for UniRx's IScheduler and Scheduler: Immediate (runs at once, waiting out a delay), CurrentThread
// (a trampoline: work scheduled while one runs waits its turn), ThreadPool (real threads), and the defaults the
// operators take (Scheduler.DefaultSchedulers).
using System;
using System.Collections.Generic;
using System.Threading;

namespace UniRx
{
    public interface IScheduler
    {
        DateTimeOffset Now { get; }

        IDisposable Schedule(Action action);

        IDisposable Schedule(TimeSpan dueTime, Action action);
    }

    public static partial class Scheduler
    {
        public static readonly IScheduler Immediate = new ImmediateScheduler();
        public static readonly IScheduler CurrentThread = new CurrentThreadScheduler();
        public static readonly IScheduler ThreadPool = new ThreadPoolScheduler();

        public static DateTimeOffset Now
        {
            get { return DateTimeOffset.UtcNow; }
        }

        public static TimeSpan Normalize(TimeSpan timeSpan)
        {
            return timeSpan >= TimeSpan.Zero ? timeSpan : TimeSpan.Zero;
        }

        /// <summary>The schedulers the operators use when none is given; the game may set them.</summary>
        public static class DefaultSchedulers
        {
            private static IScheduler constantTime;
            private static IScheduler iteration;
            private static IScheduler timeBased;
            private static IScheduler asyncConversions;

            public static IScheduler ConstantTimeOperations
            {
                get { return constantTime ?? (constantTime = Immediate); }
                set { constantTime = value; }
            }

            public static IScheduler Iteration
            {
                get { return iteration ?? (iteration = CurrentThread); }
                set { iteration = value; }
            }

            public static IScheduler TimeBasedOperations
            {
                get { return timeBased ?? (timeBased = DefaultTimeBased()); }
                set { timeBased = value; }
            }

            public static IScheduler AsyncConversions
            {
                get { return asyncConversions ?? (asyncConversions = ThreadPool); }
                set { asyncConversions = value; }
            }
        }

        private sealed class ImmediateScheduler : IScheduler
        {
            public DateTimeOffset Now
            {
                get { return Scheduler.Now; }
            }

            public IDisposable Schedule(Action action)
            {
                action();
                return Disposable.Empty;
            }

            public IDisposable Schedule(TimeSpan dueTime, Action action)
            {
                var wait = Normalize(dueTime);
                if (wait.Ticks > 0)
                {
                    Thread.Sleep(wait);
                }
                action();
                return Disposable.Empty;
            }
        }

        private sealed class CurrentThreadScheduler : IScheduler
        {
            [ThreadStatic]
            private static List<ScheduledAction> queue;

            public DateTimeOffset Now
            {
                get { return Scheduler.Now; }
            }

            public IDisposable Schedule(Action action)
            {
                return Schedule(TimeSpan.Zero, action);
            }

            public IDisposable Schedule(TimeSpan dueTime, Action action)
            {
                var item = new ScheduledAction(Now + Normalize(dueTime), action);
                if (queue != null)
                {
                    Insert(item);
                    return item.Cancel;
                }
                queue = new List<ScheduledAction>();
                try
                {
                    Insert(item);
                    while (queue.Count > 0)
                    {
                        var next = queue[0];
                        queue.RemoveAt(0);
                        if (next.Cancel.IsDisposed)
                        {
                            continue;
                        }
                        var wait = next.DueTime - Now;
                        if (wait.Ticks > 0)
                        {
                            Thread.Sleep(wait);
                        }
                        next.Action();
                    }
                }
                finally
                {
                    queue = null;
                }
                return item.Cancel;
            }

            private static void Insert(ScheduledAction item)
            {
                var index = queue.Count;
                while (index > 0 && queue[index - 1].DueTime > item.DueTime)
                {
                    index--;
                }
                queue.Insert(index, item);
            }

            private sealed class ScheduledAction
            {
                public readonly DateTimeOffset DueTime;
                public readonly Action Action;
                public readonly BooleanDisposable Cancel = new BooleanDisposable();

                public ScheduledAction(DateTimeOffset dueTime, Action action)
                {
                    DueTime = dueTime;
                    Action = action;
                }
            }
        }

        /// <summary>
        /// Runs work on real pool threads. Each piece of work counts as an outside operation of the engine
        /// stand-in's frame loop while it runs, so that the next frame waits for it and runs repeat.
        /// </summary>
        private sealed class ThreadPoolScheduler : IScheduler
        {
            public DateTimeOffset Now
            {
                get { return Scheduler.Now; }
            }

            public IDisposable Schedule(Action action)
            {
                var cancel = new BooleanDisposable();
                UnityEngine.FrameLoop.OperationStarted();
                System.Threading.ThreadPool.QueueUserWorkItem(_ => Run(cancel, action));
                return cancel;
            }

            public IDisposable Schedule(TimeSpan dueTime, Action action)
            {
                var cancel = new BooleanDisposable();
                Timer timer = null;
                timer = new Timer(_ =>
                {
                    timer.Dispose();
                    UnityEngine.FrameLoop.OperationStarted();
                    Run(cancel, action);
                }, null, Timeout.Infinite, Timeout.Infinite);
                timer.Change((long)Normalize(dueTime).TotalMilliseconds, Timeout.Infinite);
                return Disposable.Create(() =>
                {
                    cancel.Dispose();
                    timer.Dispose();
                });
            }

            /// <summary>
            /// An exception thrown by the work is caught and logged through Debug.LogException, so
            /// the pool thread goes on. UniRx's ThreadPoolScheduler does not catch it, so there it
            /// escapes on the pool thread as an unhandled exception.
            /// </summary>
            private static void Run(BooleanDisposable cancel, Action action)
            {
                try
                {
                    if (!cancel.IsDisposed)
                    {
                        action();
                    }
                }
                catch (Exception exception)
                {
                    UnityEngine.Debug.LogException(exception);
                }
                finally
                {
                    UnityEngine.FrameLoop.OperationEnded();
                }
            }
        }
    }
}
