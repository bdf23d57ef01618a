// Stands in for UniRx's engine-bound observables: coroutines and frames of the engine stand-in (FromCoroutine,
// NextFrame, EveryUpdate, EveryEndOfFrame, TimerFrame, DelayFrame, EveryApplicationFocus), the main thread
// (ObserveOnMainThread, SubscribeOnMainThread), and observables awaited from coroutines (ToYieldInstruction,
// StartAsCoroutine).
using System;
using System.Collections;
using UnityEngine;

namespace UniRx
{
    public enum FrameCountType
    {
        Update,
        FixedUpdate,
        EndOfFrame
    }

    public static partial class Observable
    {
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return FromCoroutine<Unit>((observer, token) => RunThenSendUnit(coroutine(), observer, token));
        }

        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, IEnumerator> coroutine)
        {
            return FromCoroutine<T>((observer, token) => coroutine(observer));
        }

        /// <summary>
        /// Starts the coroutine on the main thread dispatcher for each subscription; it sends the messages itself.
        /// Disposing the subscription stops it at its next step; an exception it throws becomes OnError.
        /// </summary>
        public static IObservable<T> FromCoroutine<T>(Func<IObserver<T>, CancellationToken, IEnumerator> coroutine)
        {
            return Create<T>(observer =>
            {
                var cancel = new BooleanDisposable();
                MainThreadDispatcher.StartRoutine(Guard(coroutine(observer, new CancellationToken(cancel)), observer,
                    cancel));
                return cancel;
            });
        }

        private static IEnumerator RunThenSendUnit(IEnumerator routine, IObserver<Unit> observer,
            CancellationToken token)
        {
            yield return routine;
            if (!token.IsCancellationRequested)
            {
                observer.OnNext(Unit.Default);
                observer.OnCompleted();
            }
        }

        private static IEnumerator Guard<T>(IEnumerator routine, IObserver<T> observer, ICancelable cancel)
        {
            while (!cancel.IsDisposed)
            {
                bool hasNext;
                try
                {
                    hasNext = routine.MoveNext();
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    hasNext = false;
                }
                if (!hasNext)
                {
                    yield break;
                }
                yield return routine.Current;
            }
        }

        private static object FrameWait(FrameCountType frameCountType)
        {
            // FrameCountType.FixedUpdate waits one ordinary frame here (a null yield), unlike
            // UniRx, which waits for the next fixed update with WaitForFixedUpdate; only
            // EndOfFrame gets its own wait.
            return frameCountType == FrameCountType.EndOfFrame ? new WaitForEndOfFrame() : null;
        }

        /// <summary>Sends 0, 1, 2, ... once a frame, from the next frame on.</summary>
        public static IObservable<long> EveryUpdate()
        {
            return EveryFrame(FrameCountType.Update);
        }

        public static IObservable<long> EveryEndOfFrame()
        {
            return EveryFrame(FrameCountType.EndOfFrame);
        }

        private static IObservable<long> EveryFrame(FrameCountType frameCountType)
        {
            return FromCoroutine<long>((observer, token) => EveryFrameCore(observer, token, frameCountType));
        }

        private static IEnumerator EveryFrameCore(IObserver<long> observer, CancellationToken token,
            FrameCountType frameCountType)
        {
            var count = 0L;
            while (true)
            {
                yield return FrameWait(frameCountType);
                if (token.IsCancellationRequested)
                {
                    yield break;
                }
                observer.OnNext(count++);
            }
        }

        public static IObservable<Unit> NextFrame(FrameCountType frameCountType = FrameCountType.Update)
        {
            return TimerFrame(1, frameCountType).AsUnitObservable();
        }

        /// <summary>Sends 0 and completes after the given number of frames.</summary>
        public static IObservable<long> TimerFrame(int dueTimeFrameCount,
            FrameCountType frameCountType = FrameCountType.Update)
        {
            return FromCoroutine<long>((observer, token) =>
                TimerFrameCore(observer, token, dueTimeFrameCount, frameCountType));
        }

        private static IEnumerator TimerFrameCore(IObserver<long> observer, CancellationToken token, int frames,
            FrameCountType frameCountType)
        {
            for (var i = 0; i < frames; i++)
            {
                yield return FrameWait(frameCountType);
                if (token.IsCancellationRequested)
                {
                    yield break;
                }
            }
            observer.OnNext(0);
            observer.OnCompleted();
        }

        /// <summary>Sends each value and the completion the given number of frames later; an error passes at once.</summary>
        public static IObservable<T> DelayFrame<T>(this IObservable<T> source, int frameCount,
            FrameCountType frameCountType = FrameCountType.Update)
        {
            return Create<T>(observer =>
            {
                var group = new CompositeDisposable();
                Action<Action> later = action =>
                    group.Add(TimerFrame(frameCount, frameCountType).Subscribe(_ => action()));
                group.Add(source.Subscribe(Observer.Create<T>(
                    value => later(() => observer.OnNext(value)),
                    observer.OnError,
                    () => later(observer.OnCompleted))));
                return group;
            });
        }

        /// <summary>Sends whether the application gained (true) or lost (false) focus.</summary>
        public static IObservable<bool> EveryApplicationFocus()
        {
            return Create<bool>(observer =>
            {
                Action<bool> handler = observer.OnNext;
                Application.focusChanged += handler;
                return Disposable.Create(() => Application.focusChanged -= handler);
            });
        }

        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source)
        {
            return source.ObserveOn(Scheduler.MainThread);
        }

        public static IObservable<T> SubscribeOnMainThread<T>(this IObservable<T> source)
        {
            return source.SubscribeOn(Scheduler.MainThread);
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source)
        {
            return new ObservableYieldInstruction<T>(source, true);
        }

        public static ObservableYieldInstruction<T> ToYieldInstruction<T>(this IObservable<T> source,
            bool throwOnError)
        {
            return new ObservableYieldInstruction<T>(source, throwOnError);
        }

        /// <summary>A coroutine that subscribes when started and ends when the source ends, giving its last value.</summary>
        public static IEnumerator StartAsCoroutine<T>(this IObservable<T> source, Action<T> onResult = null,
            Action<Exception> onError = null)
        {
            var instruction = new ObservableYieldInstruction<T>(source, false);
            yield return instruction;
            if (instruction.HasError)
            {
                (onError ?? Stubs.Throw)(instruction.Error);
            }
            else if (instruction.HasResult && onResult != null)
            {
                onResult(instruction.Result);
            }
        }
    }

    /// <summary>
    /// Subscribes at once and keeps a coroutine that yields it waiting until the source ends; keeps the last value
    /// or the error (thrown to the coroutine when throwOnError is set).
    /// </summary>
    public class ObservableYieldInstruction<T> : IEnumerator, IDisposable
    {
        private readonly IDisposable subscription;
        private readonly bool throwOnError;
        private bool canceled;

        public ObservableYieldInstruction(IObservable<T> source, bool throwOnError)
        {
            this.throwOnError = throwOnError;
            subscription = source.Subscribe(Observer.Create<T>(value =>
            {
                HasResult = true;
                Result = value;
            }, error =>
            {
                Error = error;
                IsDone = true;
            }, () => IsDone = true));
        }

        public bool HasError
        {
            get { return Error != null; }
        }

        public bool HasResult { get; private set; }

        public bool IsCanceled
        {
            get { return canceled; }
        }

        public bool IsDone { get; private set; }

        public T Result { get; private set; }

        public Exception Error { get; private set; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            if (!IsDone && !canceled)
            {
                return true;
            }
            if (HasError && throwOnError)
            {
                throw Error;
            }
            return false;
        }

        public void Reset()
        {
            throw new NotSupportedException();
        }

        public void Dispose()
        {
            canceled = true;
            subscription.Dispose();
        }
    }
}
