// Stands in for UniRx's subjects: Subject, BehaviorSubject, ReplaySubject, AsyncSubject. Observers get values
// in subscription order; after OnError/OnCompleted a subject ignores further messages and sends the terminal
// message to later subscribers; disposing a subscription removes its observer.
using System;
using System.Collections.Generic;

namespace UniRx
{
    /// <summary>The observer list and terminal state the subjects share.</summary>
    public abstract class SubjectBase<T> : ISubject<T>, IDisposable
    {
        protected readonly object Gate = new object();
        private List<IObserver<T>> observers = new List<IObserver<T>>();
        private Exception lastError;
        private bool isStopped;
        private bool isDisposed;

        public bool HasObservers
        {
            get { lock (Gate) return observers.Count > 0; }
        }

        protected bool IsStopped
        {
            get { return isStopped; }
        }

        public virtual void OnNext(T value)
        {
            IObserver<T>[] current;
            lock (Gate)
            {
                ThrowIfDisposed();
                if (isStopped)
                {
                    return;
                }
                Remember(value);
                current = observers.ToArray();
            }
            foreach (var observer in current)
            {
                observer.OnNext(value);
            }
        }

        public virtual void OnError(Exception error)
        {
            if (error == null)
            {
                throw new ArgumentNullException("error");
            }
            IObserver<T>[] current;
            lock (Gate)
            {
                ThrowIfDisposed();
                if (isStopped)
                {
                    return;
                }
                isStopped = true;
                lastError = error;
                current = observers.ToArray();
                observers.Clear();
            }
            foreach (var observer in current)
            {
                observer.OnError(error);
            }
        }

        public virtual void OnCompleted()
        {
            IObserver<T>[] current;
            lock (Gate)
            {
                ThrowIfDisposed();
                if (isStopped)
                {
                    return;
                }
                isStopped = true;
                current = observers.ToArray();
                observers.Clear();
            }
            foreach (var observer in current)
            {
                BeforeCompleted(observer);
                observer.OnCompleted();
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (observer == null)
            {
                throw new ArgumentNullException("observer");
            }
            bool stopped;
            Exception error;
            lock (Gate)
            {
                ThrowIfDisposed();
                stopped = isStopped;
                error = lastError;
                if (!stopped)
                {
                    observers.Add(observer);
                }
            }
            if (!stopped)
            {
                Replay(observer);
                return Disposable.Create(() => Unsubscribe(observer));
            }
            Replay(observer);
            if (error != null)
            {
                observer.OnError(error);
            }
            else
            {
                BeforeCompleted(observer);
                observer.OnCompleted();
            }
            return Disposable.Empty;
        }

        public void Dispose()
        {
            lock (Gate)
            {
                isDisposed = true;
                observers = new List<IObserver<T>>();
            }
        }

        /// <summary>Keeps what later subscribers are sent on subscribing.</summary>
        protected virtual void Remember(T value)
        {
        }

        /// <summary>Sends a new subscriber what the subject keeps.</summary>
        protected virtual void Replay(IObserver<T> observer)
        {
        }

        protected virtual void BeforeCompleted(IObserver<T> observer)
        {
        }

        private void Unsubscribe(IObserver<T> observer)
        {
            lock (Gate)
            {
                observers.Remove(observer);
            }
        }

        private void ThrowIfDisposed()
        {
            if (isDisposed)
            {
                throw new ObjectDisposedException("");
            }
        }
    }

    public sealed class Subject<T> : SubjectBase<T>
    {
    }

    /// <summary>Keeps the latest value and sends it to each new subscriber first.</summary>
    public sealed class BehaviorSubject<T> : SubjectBase<T>
    {
        private T lastValue;

        public BehaviorSubject(T defaultValue)
        {
            lastValue = defaultValue;
        }

        /// <summary>
        /// This stub returns the last value even after Dispose or OnError. UniRx's BehaviorSubject
        /// throws ObjectDisposedException once disposed, and rethrows the error the subject ended
        /// with.
        /// </summary>
        public T Value
        {
            get { lock (Gate) return lastValue; }
        }

        protected override void Remember(T value)
        {
            lastValue = value;
        }

        protected override void Replay(IObserver<T> observer)
        {
            if (!IsStopped)
            {
                observer.OnNext(Value);
            }
        }
    }

    /// <summary>Keeps the values (all, the last bufferSize, or those within a time window) for new subscribers.</summary>
    public sealed class ReplaySubject<T> : SubjectBase<T>
    {
        private readonly Queue<KeyValuePair<DateTimeOffset, T>> buffer = new Queue<KeyValuePair<DateTimeOffset, T>>();
        private readonly int bufferSize;
        private readonly TimeSpan window;
        private readonly IScheduler scheduler;

        public ReplaySubject()
            : this(int.MaxValue, TimeSpan.MaxValue, Scheduler.Immediate)
        {
        }

        public ReplaySubject(int bufferSize)
            : this(bufferSize, TimeSpan.MaxValue, Scheduler.Immediate)
        {
        }

        public ReplaySubject(TimeSpan window)
            : this(int.MaxValue, window, Scheduler.DefaultSchedulers.TimeBasedOperations)
        {
        }

        /// <summary>
        /// Only bufferSize is checked in this stub, so a negative window or a null scheduler gets
        /// through. UniRx throws ArgumentOutOfRangeException for the window and
        /// ArgumentNullException for the scheduler.
        /// </summary>
        public ReplaySubject(int bufferSize, TimeSpan window, IScheduler scheduler)
        {
            if (bufferSize < 0)
            {
                throw new ArgumentOutOfRangeException("bufferSize");
            }
            this.bufferSize = bufferSize;
            this.window = window;
            this.scheduler = scheduler;
        }

        protected override void Remember(T value)
        {
            buffer.Enqueue(new KeyValuePair<DateTimeOffset, T>(scheduler.Now, value));
            Trim();
        }

        protected override void Replay(IObserver<T> observer)
        {
            KeyValuePair<DateTimeOffset, T>[] kept;
            lock (Gate)
            {
                Trim();
                kept = buffer.ToArray();
            }
            foreach (var item in kept)
            {
                observer.OnNext(item.Value);
            }
        }

        private void Trim()
        {
            while (buffer.Count > bufferSize)
            {
                buffer.Dequeue();
            }
            if (window == TimeSpan.MaxValue)
            {
                return;
            }
            var now = scheduler.Now;
            while (buffer.Count > 0 && now - buffer.Peek().Key > window)
            {
                buffer.Dequeue();
            }
        }
    }

    /// <summary>Sends only the last value, and only once the source completes.</summary>
    public sealed class AsyncSubject<T> : SubjectBase<T>
    {
        private T lastValue;
        private bool hasValue;

        public bool HasValue
        {
            get { lock (Gate) return hasValue; }
        }

        public bool IsCompleted
        {
            get { lock (Gate) return IsStopped; }
        }

        /// <summary>
        /// This stub checks only for completion. UniRx's AsyncSubject also throws
        /// ObjectDisposedException once disposed, and rethrows the error the subject ended with
        /// instead of returning a value.
        /// </summary>
        public T Value
        {
            get
            {
                lock (Gate)
                {
                    if (!IsStopped)
                    {
                        throw new InvalidOperationException("AsyncSubject is not completed yet");
                    }
                    return lastValue;
                }
            }
        }

        /// <summary>
        /// This override skips the disposed check, so a value sent after Dispose is stored without
        /// an error. UniRx's AsyncSubject throws ObjectDisposedException there.
        /// </summary>
        public override void OnNext(T value)
        {
            lock (Gate)
            {
                if (IsStopped)
                {
                    return;
                }
                hasValue = true;
                lastValue = value;
            }
        }

        protected override void BeforeCompleted(IObserver<T> observer)
        {
            if (hasValue)
            {
                observer.OnNext(lastValue);
            }
        }
    }
}
