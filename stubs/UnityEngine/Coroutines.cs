// Part of the UnityEngine stand-in: runs the coroutines of MonoBehaviours on the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> Running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var coroutine = new Coroutine(owner, routine, methodName);
            Running.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine coroutine)
        {
            if (coroutine != null && coroutine.owner == owner)
            {
                Finish(coroutine);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (coroutine.owner == owner && coroutine.routine == routine)
                {
                    Finish(coroutine);
                }
            }
        }

        internal static void Stop(MonoBehaviour owner, string methodName)
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (coroutine.owner == owner && coroutine.methodName == methodName)
                {
                    Finish(coroutine);
                }
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (ReferenceEquals(coroutine.owner, owner))
                {
                    Finish(coroutine);
                }
            }
        }

        internal static void Clear()
        {
            Running.Clear();
        }

        /// <summary>Resumes, after the frame's Updates, each coroutine whose wait is over.</summary>
        internal static void ResumeAfterUpdate()
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (!coroutine.finished && !(coroutine.waitingOn is WaitForEndOfFrame) && IsWaitOver(coroutine))
                {
                    Step(coroutine);
                }
            }
        }

        /// <summary>Resumes the coroutines waiting for the end of this frame.</summary>
        internal static void ResumeAtEndOfFrame()
        {
            foreach (var coroutine in Running.ToArray())
            {
                if (!coroutine.finished && coroutine.waitingOn is WaitForEndOfFrame && Time.frameCount >= coroutine.resumeFrame)
                {
                    Step(coroutine);
                }
            }
        }

        private static bool IsWaitOver(Coroutine coroutine)
        {
            var waited = coroutine.waitingOn;
            var other = waited as Coroutine;
            if (other != null)
            {
                return other.finished;
            }
            var operation = waited as AsyncOperation;
            if (operation != null)
            {
                return operation.isDone;
            }
            if (Time.frameCount < coroutine.resumeFrame)
            {
                return false;
            }
            if (waited is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeTime;
            }
            // Any other yielded value, such as null or WaitForFixedUpdate, resumes after the next
            // frame's Updates. In Unity, WaitForFixedUpdate resumes after the next physics step
            // instead.
            return true;
        }

        private static void Step(Coroutine coroutine)
        {
            while (!coroutine.finished)
            {
                var top = coroutine.stack[coroutine.stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception, coroutine.owner);
                    Finish(coroutine);
                    return;
                }
                if (coroutine.finished)
                {
                    return;
                }
                if (!moved)
                {
                    coroutine.stack.RemoveAt(coroutine.stack.Count - 1);
                    if (coroutine.stack.Count == 0)
                    {
                        Finish(coroutine);
                        ResumeWaitersOf(coroutine);
                        return;
                    }
                    continue;
                }
                var yielded = top.Current;
                var nested = yielded as IEnumerator;
                if (nested != null)
                {
                    coroutine.stack.Add(nested);
                    continue;
                }
                var other = yielded as Coroutine;
                if (other != null && other.finished)
                {
                    continue;
                }
                Wait(coroutine, yielded);
                return;
            }
        }

        /// <summary>A coroutine that yielded another one goes on as soon as that one ends.</summary>
        private static void ResumeWaitersOf(Coroutine finished)
        {
            foreach (var waiter in Running.ToArray())
            {
                if (!waiter.finished && ReferenceEquals(waiter.waitingOn, finished))
                {
                    Step(waiter);
                }
            }
        }

        private static void Wait(Coroutine coroutine, object yielded)
        {
            coroutine.waitingOn = yielded;
            coroutine.resumeFrame = Time.frameCount + 1;
            if (yielded is WaitForEndOfFrame)
            {
                coroutine.resumeFrame = FrameLoop.AtEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
            }
            var seconds = yielded as WaitForSeconds;
            if (seconds != null)
            {
                coroutine.resumeTime = Time.time + seconds.seconds;
            }
        }

        private static void Finish(Coroutine coroutine)
        {
            coroutine.finished = true;
            coroutine.stack.Clear();
            Running.Remove(coroutine);
        }
    }

    /// <summary>Part of the UnityEngine stand-in: MonoBehaviour.Invoke and InvokeRepeating on simulated time.</summary>
    internal static class Invoker
    {
        private sealed class Call
        {
            public MonoBehaviour Owner;
            public string MethodName;
            public float DueTime;
            public float RepeatRate;
        }

        private static readonly List<Call> Calls = new List<Call>();

        internal static void Add(MonoBehaviour owner, string methodName, float delay, float repeatRate)
        {
            Calls.Add(new Call { Owner = owner, MethodName = methodName, DueTime = Time.time + delay, RepeatRate = repeatRate });
        }

        internal static void Cancel(MonoBehaviour owner, string methodName)
        {
            Calls.RemoveAll(call => ReferenceEquals(call.Owner, owner) && call.MethodName == methodName);
        }

        internal static void CancelAll(MonoBehaviour owner)
        {
            Calls.RemoveAll(call => ReferenceEquals(call.Owner, owner));
        }

        internal static bool IsInvoking(MonoBehaviour owner, string methodName)
        {
            return Calls.Exists(call => ReferenceEquals(call.Owner, owner) && (methodName == null || call.MethodName == methodName));
        }

        internal static void Clear()
        {
            Calls.Clear();
        }

        internal static void RunDue()
        {
            foreach (var call in Calls.ToArray())
            {
                if (call.DueTime > Time.time || !Calls.Contains(call))
                {
                    continue;
                }
                if (call.RepeatRate > 0f)
                {
                    call.DueTime += call.RepeatRate;
                }
                else
                {
                    Calls.Remove(call);
                }
                if (call.Owner.isActiveAndEnabled)
                {
                    call.Owner.CallMessage(call.MethodName, null);
                }
            }
        }
    }
}
