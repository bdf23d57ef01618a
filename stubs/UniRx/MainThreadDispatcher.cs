// Stands in for UniRx.MainThreadDispatcher: a hidden script kept across scenes that runs, in its Update on the
// engine stand-in's frames, the actions posted to the main thread (from any thread) and the timed actions that are
// due on the simulated clock (Time.time), and that runs the coroutines of the frame-based observables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UniRx.InternalUtil;
using UnityEngine;

namespace UniRx
{
    public sealed class MainThreadDispatcher : MonoBehaviour
    {
        // A timer due within this much of the clock counts as due, so that 60 frames of 1/60 s make one second.
        private const float DueTolerance = 1e-4f;

        private static readonly object Gate = new object();
        private static readonly List<TimedAction> Timers = new List<TimedAction>();
        private static readonly Subject<bool> ApplicationPause = new Subject<bool>();
        private static ThreadSafeQueueWorker queueWorker = new ThreadSafeQueueWorker();
        private static MainThreadDispatcher instance;
        private static Thread mainThread;
        private static long sequence;

        /// <summary>Creates the dispatcher's object if there is none; to be called on the frame loop's thread.</summary>
        public static void Initialize()
        {
            if (instance != null)
            {
                return;
            }
            var holder = new GameObject("MainThreadDispatcher");
            holder.hideFlags = HideFlags.HideInHierarchy;
            DontDestroyOnLoad(holder);
            instance = holder.AddComponent<MainThreadDispatcher>();
        }

        /// <summary>Runs the action in the dispatcher's next Update; safe from any thread.</summary>
        public static void Post(Action<object> action, object state)
        {
            queueWorker.Enqueue(() => action(state));
            RequestInstance();
        }

        /// <summary>Runs the action in the first Update at which the simulated clock has moved on by dueTime.</summary>
        internal static IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            var timed = new TimedAction(Time.frameCount, Time.time + (float)dueTime.TotalSeconds, action);
            lock (Gate)
            {
                timed.Sequence = sequence++;
                Timers.Add(timed);
            }
            RequestInstance();
            return timed.Cancel;
        }

        /// <summary>
        /// Starts a coroutine on the dispatcher: at once on the frame loop's thread, from another thread in the next
        /// Update. The first caller, when there is no dispatcher yet, is taken for the frame loop's thread.
        /// </summary>
        internal static void StartRoutine(IEnumerator routine)
        {
            Initialize();
            if (Thread.CurrentThread == mainThread)
            {
                instance.StartCoroutine(routine);
            }
            else
            {
                queueWorker.Enqueue(() => StartRoutine(routine));
            }
        }

        /// <summary>Sends what the engine passes to the dispatcher's OnApplicationPause.</summary>
        public static IObservable<bool> OnApplicationPauseAsObservable()
        {
            Initialize();
            return ApplicationPause.AsObservable();
        }

        private static void RequestInstance()
        {
            if (instance == null)
            {
                FrameLoop.Post(Initialize);
            }
        }

        private void Awake()
        {
            mainThread = Thread.CurrentThread;
        }

        private void Update()
        {
            queueWorker.ExecuteAll(Debug.LogException);
            RunDueTimers();
        }

        /// <summary>Runs the timers due now in due order; a timer waits at least for the frame after it was set.</summary>
        private static void RunDueTimers()
        {
            List<TimedAction> due;
            lock (Gate)
            {
                var now = Time.time + DueTolerance;
                var frame = Time.frameCount;
                Predicate<TimedAction> isDue = timed => timed.DueTime <= now && timed.Frame < frame;
                due = Timers.FindAll(isDue);
                if (due.Count == 0)
                {
                    return;
                }
                Timers.RemoveAll(isDue);
            }
            due.Sort((left, right) => left.DueTime != right.DueTime
                ? left.DueTime.CompareTo(right.DueTime)
                : left.Sequence.CompareTo(right.Sequence));
            foreach (var timed in due)
            {
                if (timed.Cancel.IsDisposed)
                {
                    continue;
                }
                try
                {
                    timed.Action();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private void OnApplicationPause(bool pause)
        {
            ApplicationPause.OnNext(pause);
        }

        /// <summary>The dispatcher goes with the scene's reset: the work queued for it goes too.</summary>
        private void OnDestroy()
        {
            if (instance != this)
            {
                return;
            }
            instance = null;
            queueWorker = new ThreadSafeQueueWorker();
            lock (Gate)
            {
                Timers.Clear();
            }
        }

        private sealed class TimedAction
        {
            public readonly int Frame;
            public readonly float DueTime;
            public readonly Action Action;
            public readonly BooleanDisposable Cancel = new BooleanDisposable();
            public long Sequence;

            public TimedAction(int frame, float dueTime, Action action)
            {
                Frame = frame;
                DueTime = dueTime;
                Action = action;
            }
        }
    }
}
