// Part of the UnityEngine stand-in (no such type in Unity): the player loop with simulated time.
// Each frame advances Time by 1/60 s, then runs Start, Update, coroutines, LateUpdate, the end of the frame
// and the pending Destroy calls, so that runs repeat exactly. The Player and the tests drive it.
using System;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class FrameLoop
    {
        public const float FrameSeconds = 1f / 60f;

        private static readonly List<Action> Posted = new List<Action>();
        private static readonly List<KeyValuePair<Object, float>> PendingDestroys = new List<KeyValuePair<Object, float>>();
        private static int pendingRequests;
        private static DateTime lastOperationChange = DateTime.UtcNow;

        /// <summary>
        /// How long (real time) a frame waits for outside operations in flight before it runs, so that answers
        /// from real servers arrive between two frames and simulated runs repeat. Zero turns the wait off.
        /// </summary>
        public static TimeSpan OperationWaitLimit = TimeSpan.FromSeconds(10);

        /// <summary>
        /// Whether each frame waits (real time) until a frame's time has passed since the last one, as a real player's frames
        /// take: code that times itself on the wall clock (DateTime.UtcNow, as the question timer does) then sees the
        /// frames' seconds pass. A frame run late (after a wait or a pause between commands) starts the pace afresh.
        /// The Player turns it on; tests run their frames at once.
        /// </summary>
        public static bool KeepPace;

        private static DateTime nextFrameDue;

        internal static bool AtEndOfFrame { get; private set; }

        /// <summary>Raised after the scripts' Update calls of each frame.</summary>
        public static event Action Updated;

        /// <summary>Raised after the scripts' LateUpdate calls of each frame.</summary>
        public static event Action LateUpdated;

        /// <summary>Raised at the end of each frame, before the pending Destroy calls.</summary>
        public static event Action EndOfFrame;

        /// <summary>Number of outside operations (web requests) still in flight.</summary>
        public static int PendingOperations
        {
            get { return pendingRequests; }
        }

        /// <summary>Queues an action to run on the frame loop's thread at the start of the next frame (safe from any thread).</summary>
        public static void Post(Action action)
        {
            lock (Posted)
            {
                Posted.Add(action);
            }
        }

        /// <summary>Tells the loop an outside operation (a web request) started; stand-ins call it from any thread.</summary>
        public static void OperationStarted()
        {
            Interlocked.Increment(ref pendingRequests);
            lastOperationChange = DateTime.UtcNow;
        }

        /// <summary>Tells the loop an outside operation ended.</summary>
        public static void OperationEnded()
        {
            // One that started before a Reset ends uncounted.
            if (Interlocked.Decrement(ref pendingRequests) < 0)
            {
                Interlocked.Increment(ref pendingRequests);
            }
            lastOperationChange = DateTime.UtcNow;
        }

        /// <summary>Waits (real time) while operations are in flight and the last one started or ended within the limit.</summary>
        private static void WaitForOperations()
        {
            while (pendingRequests > 0 && DateTime.UtcNow - lastOperationChange < OperationWaitLimit)
            {
                Thread.Sleep(1);
            }
        }

        internal static void ScheduleDestroy(Object target, float delay)
        {
            if (target.isDestroyPending)
            {
                return;
            }
            if (target is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy its GameObject instead.");
                return;
            }
            if (delay <= 0f)
            {
                target.isDestroyPending = true;
            }
            PendingDestroys.Add(new KeyValuePair<Object, float>(target, Time.time + delay));
        }

        private static void Pace()
        {
            var frame = TimeSpan.FromSeconds(FrameSeconds);
            var early = nextFrameDue - DateTime.UtcNow;
            if (early > TimeSpan.Zero)
            {
                Thread.Sleep(early);
            }
            nextFrameDue = (early > -frame ? nextFrameDue : DateTime.UtcNow) + frame;
        }

        /// <summary>Runs one frame.</summary>
        public static void RunFrame()
        {
            WaitForOperations();
            if (KeepPace)
            {
                Pace();
            }
            Time.Advance(FrameSeconds);
            RunPosted();
            foreach (var behaviour in SceneObjects.AllBehaviours())
            {
                if (!behaviour.started && behaviour.enableCalled && !behaviour.isDestroyed)
                {
                    behaviour.started = true;
                    var routine = behaviour.CallMessage("Start", null) as System.Collections.IEnumerator;
                    if (routine != null && behaviour.isActiveAndEnabled)
                    {
                        Coroutines.Start(behaviour, routine, "Start");
                    }
                }
            }
            CallOnActive("Update");
            Invoker.RunDue();
            Raise(Updated);
            Coroutines.ResumeAfterUpdate();
            Animator.AdvanceAll();
            CallOnActive("LateUpdate");
            Raise(LateUpdated);
            AtEndOfFrame = true;
            Coroutines.ResumeAtEndOfFrame();
            Raise(EndOfFrame);
            AtEndOfFrame = false;
            RunDestroys();
        }

        /// <summary>Runs the given number of frames.</summary>
        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        /// <summary>Runs frames until the simulated clock has moved on by the given seconds.</summary>
        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Ceiling(seconds / FrameSeconds - 0.0001));
        }

        /// <summary>
        /// Waits (real time) for the outside operations in flight, runs a frame so their results are read, and goes on
        /// while that frame starts new ones, until none is left or the limit passes. Returns false when the limit passed.
        /// </summary>
        public static bool RunUntilSettled(TimeSpan limit)
        {
            var deadline = DateTime.UtcNow + limit;
            do
            {
                while (pendingRequests > 0 && DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(1);
                }
                RunFrame();
            }
            while (pendingRequests > 0 && DateTime.UtcNow < deadline);
            return pendingRequests == 0;
        }

        /// <summary>The app goes to the background (true) or comes back (false): OnApplicationFocus and OnApplicationPause on every script.</summary>
        public static void SetPaused(bool paused)
        {
            Application.RaiseFocusChanged(!paused);
            foreach (var behaviour in SceneObjects.AllBehaviours())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.isDestroyed)
                {
                    behaviour.CallMessage("OnApplicationFocus", !paused);
                }
            }
            foreach (var behaviour in SceneObjects.AllBehaviours())
            {
                if (behaviour.isActiveAndEnabled && !behaviour.isDestroyed)
                {
                    behaviour.CallMessage("OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Ends the run: OnApplicationQuit on every script, then OnDisable and OnDestroy.</summary>
        public static void Quit()
        {
            Application.RaiseQuitting();
            foreach (var behaviour in SceneObjects.AllBehaviours())
            {
                if (!behaviour.isDestroyed)
                {
                    behaviour.CallMessage("OnApplicationQuit", null);
                }
            }
            foreach (var gameObject in SceneObjects.All())
            {
                if (gameObject && gameObject.transform.parent == null)
                {
                    gameObject.DestroyNow();
                }
            }
        }

        /// <summary>Forgets the scene, the clock and all pending work (for tests that each start afresh).</summary>
        public static void Reset()
        {
            // Operations a run left in flight (a message its server never answered) no longer hold the next run's frames.
            Interlocked.Exchange(ref pendingRequests, 0);
            foreach (var gameObject in SceneObjects.All())
            {
                if (gameObject && gameObject.transform.parent == null)
                {
                    gameObject.DestroyNow();
                }
            }
            SceneObjects.Clear();
            Coroutines.Clear();
            Invoker.Clear();
            Animator.Clear();
            PendingDestroys.Clear();
            lock (Posted)
            {
                Posted.Clear();
            }
            Time.Reset();
            Input.Clear();
            Application.QuitRequested = false;
            Application.ClearHandlers();
        }

        /// <summary>Destroys every scene object not kept with DontDestroyOnLoad (a scene load).</summary>
        internal static void UnloadScene()
        {
            foreach (var gameObject in SceneObjects.All())
            {
                if (gameObject && gameObject.transform.parent == null && !gameObject.keepOnLoad)
                {
                    gameObject.DestroyNow();
                }
            }
        }

        private static void RunPosted()
        {
            Action[] actions;
            lock (Posted)
            {
                actions = Posted.ToArray();
                Posted.Clear();
            }
            foreach (var action in actions)
            {
                try
                {
                    action();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private static void CallOnActive(string message)
        {
            foreach (var behaviour in SceneObjects.AllBehaviours())
            {
                if (behaviour.started && behaviour.enableCalled && !behaviour.isDestroyed)
                {
                    behaviour.CallMessage(message, null);
                }
            }
        }

        private static void Raise(Action handlers)
        {
            if (handlers == null)
            {
                return;
            }
            foreach (Action handler in handlers.GetInvocationList())
            {
                try
                {
                    handler();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private static void RunDestroys()
        {
            foreach (var pending in PendingDestroys.ToArray())
            {
                if (pending.Value <= Time.time)
                {
                    PendingDestroys.Remove(pending);
                    pending.Key.DestroyNow();
                }
            }
        }
    }
}
