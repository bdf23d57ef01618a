// Stands in for UniRx's Scheduler.MainThread: work runs in the main thread dispatcher's Update on the engine
// stand-in's frames, delays count on the simulated clock. It is the default for the time-based operators.
using System;
using UnityEngine;

namespace UniRx
{
    public static partial class Scheduler
    {
        public static readonly IScheduler MainThread = new MainThreadScheduler();

        private static IScheduler DefaultTimeBased()
        {
            return MainThread;
        }

        private sealed class MainThreadScheduler : IScheduler
        {
            private static readonly DateTimeOffset Origin = DateTimeOffset.UtcNow;

            /// <summary>The instant the run started, moved on by the simulated clock.</summary>
            public DateTimeOffset Now
            {
                get { return Origin.AddSeconds(Time.time); }
            }

            public IDisposable Schedule(Action action)
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.Post(_ =>
                {
                    if (!cancel.IsDisposed)
                    {
                        action();
                    }
                }, null);
                return cancel;
            }

            public IDisposable Schedule(TimeSpan dueTime, Action action)
            {
                return MainThreadDispatcher.Schedule(Normalize(dueTime), action);
            }
        }
    }
}
