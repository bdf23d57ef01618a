// Stands in for UniRx's disposables: Disposable, BooleanDisposable, SingleAssignmentDisposable,
// SerialDisposable, CompositeDisposable, and AddTo for collections of disposables.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UniRx
{
    public static class Disposable
    {
        public static readonly IDisposable Empty = new EmptyDisposable();

        public static IDisposable Create(Action disposeAction)
        {
            return new AnonymousDisposable(disposeAction);
        }

        private class EmptyDisposable : IDisposable
        {
            public void Dispose()
            {
            }
        }

        private class AnonymousDisposable : ICancelable
        {
            private Action disposeAction;

            public AnonymousDisposable(Action disposeAction)
            {
                this.disposeAction = disposeAction;
            }

            public bool IsDisposed
            {
                get { return disposeAction == null; }
            }

            public void Dispose()
            {
                var action = disposeAction;
                disposeAction = null;
                if (action != null)
                {
                    action();
                }
            }
        }
    }

    public sealed class BooleanDisposable : ICancelable
    {
        public bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    /// <summary>Holds one disposable set once; disposes it at once when set after its own disposal.</summary>
    public sealed class SingleAssignmentDisposable : ICancelable
    {
        private readonly object gate = new object();
        private IDisposable current;
        private bool disposed;

        public bool IsDisposed
        {
            get { lock (gate) return disposed; }
        }

        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                bool alreadyDisposed;
                lock (gate)
                {
                    if (current != null)
                    {
                        throw new InvalidOperationException("Disposable is already set");
                    }
                    alreadyDisposed = disposed;
                    if (!alreadyDisposed)
                    {
                        current = value;
                    }
                }
                if (alreadyDisposed && value != null)
                {
                    value.Dispose();
                }
            }
        }

        public void Dispose()
        {
            IDisposable old;
            lock (gate)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                old = current;
                current = null;
            }
            if (old != null)
            {
                old.Dispose();
            }
        }
    }

    /// <summary>Holds one disposable at a time; setting a new one disposes the previous one.</summary>
    public sealed class SerialDisposable : ICancelable
    {
        private readonly object gate = new object();
        private IDisposable current;
        private bool disposed;

        public bool IsDisposed
        {
            get { lock (gate) return disposed; }
        }

        public IDisposable Disposable
        {
            get { return current; }
            set
            {
                IDisposable old = null;
                bool alreadyDisposed;
                lock (gate)
                {
                    alreadyDisposed = disposed;
                    if (!alreadyDisposed)
                    {
                        old = current;
                        current = value;
                    }
                }
                if (old != null)
                {
                    old.Dispose();
                }
                if (alreadyDisposed && value != null)
                {
                    value.Dispose();
                }
            }
        }

        public void Dispose()
        {
            IDisposable old;
            lock (gate)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
                old = current;
                current = null;
            }
            if (old != null)
            {
                old.Dispose();
            }
        }
    }

    /// <summary>A group of disposables disposed together; one added after disposal is disposed at once.</summary>
    public sealed class CompositeDisposable : ICollection<IDisposable>, ICancelable
    {
        private readonly object gate = new object();
        private readonly List<IDisposable> disposables;
        private bool disposed;

        public CompositeDisposable()
        {
            disposables = new List<IDisposable>();
        }

        public CompositeDisposable(params IDisposable[] disposables)
        {
            this.disposables = new List<IDisposable>(disposables);
        }

        public CompositeDisposable(IEnumerable<IDisposable> disposables)
        {
            this.disposables = new List<IDisposable>(disposables);
        }

        public int Count
        {
            get { lock (gate) return disposables.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsDisposed
        {
            get { lock (gate) return disposed; }
        }

        public void Add(IDisposable item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            bool alreadyDisposed;
            lock (gate)
            {
                alreadyDisposed = disposed;
                if (!alreadyDisposed)
                {
                    disposables.Add(item);
                }
            }
            if (alreadyDisposed)
            {
                item.Dispose();
            }
        }

        /// <summary>
        /// A null item gives false here, or removes and disposes a null that a constructor put in
        /// the list, where it would throw on the call to Dispose; UniRx's Remove throws
        /// ArgumentNullException for a null item.
        /// </summary>
        public bool Remove(IDisposable item)
        {
            bool removed;
            lock (gate)
            {
                removed = !disposed && disposables.Remove(item);
            }
            if (removed)
            {
                item.Dispose();
            }
            return removed;
        }

        /// <summary>Disposes every member and empties the group, which stays usable.</summary>
        public void Clear()
        {
            IDisposable[] members;
            lock (gate)
            {
                members = disposables.ToArray();
                disposables.Clear();
            }
            foreach (var member in members)
            {
                member.Dispose();
            }
        }

        public void Dispose()
        {
            lock (gate)
            {
                if (disposed)
                {
                    return;
                }
                disposed = true;
            }
            Clear();
        }

        /// <summary>
        /// A null item gives false here unless a constructor put a null in the list; UniRx's
        /// Contains throws ArgumentNullException for a null item.
        /// </summary>
        public bool Contains(IDisposable item)
        {
            lock (gate) return disposables.Contains(item);
        }

        public void CopyTo(IDisposable[] array, int arrayIndex)
        {
            lock (gate) disposables.CopyTo(array, arrayIndex);
        }

        public IEnumerator<IDisposable> GetEnumerator()
        {
            lock (gate) return new List<IDisposable>(disposables).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public static partial class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container)
            where T : IDisposable
        {
            if (disposable == null)
            {
                throw new ArgumentNullException("disposable");
            }
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            container.Add(disposable);
            return disposable;
        }
    }
}
