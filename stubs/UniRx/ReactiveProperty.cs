// Stands in for UniRx's ReactiveProperty and its interfaces: a value that sends itself to each new subscriber and
// sends each change (a value equal to the current one is not sent); and ReactiveCollection, a collection made from
// a sequence.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UniRx
{
    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }

        bool HasValue { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    [Serializable]
    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        private readonly Subject<T> changes = new Subject<T>();
        private T value;
        private bool disposed;

        public ReactiveProperty()
            : this(default(T))
        {
        }

        public ReactiveProperty(T initialValue)
        {
            value = initialValue;
        }

        public T Value
        {
            get { return value; }
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value))
                {
                    return;
                }
                SetValueAndForceNotify(value);
            }
        }

        public bool HasValue
        {
            get { return true; }
        }

        public void SetValueAndForceNotify(T newValue)
        {
            value = newValue;
            changes.OnNext(newValue);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (disposed)
            {
                observer.OnCompleted();
                return Disposable.Empty;
            }
            var subscription = changes.Subscribe(observer);
            observer.OnNext(value);
            return subscription;
        }

        public void Dispose()
        {
            disposed = true;
            changes.OnCompleted();
        }

        public override string ToString()
        {
            return value == null ? "(null)" : value.ToString();
        }
    }

    /// <summary>
    /// This stub's collection sends no change notifications: it has no ObserveAdd, ObserveRemove,
    /// ObserveCountChanged or ObserveReset. UniRx's ReactiveCollection sends each add, remove,
    /// move, replace and reset to its subscribers.
    /// </summary>
    [Serializable]
    public class ReactiveCollection<T> : Collection<T>
    {
        public ReactiveCollection()
        {
        }

        public ReactiveCollection(IEnumerable<T> collection)
            : base(new List<T>(collection))
        {
        }
    }

    public static class ReactiveCollectionExtensions
    {
        public static ReactiveCollection<T> ToReactiveCollection<T>(this IEnumerable<T> source)
        {
            return new ReactiveCollection<T>(source);
        }
    }
}
