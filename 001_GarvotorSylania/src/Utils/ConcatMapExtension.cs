using System;
using System.Collections.Generic;
using UniRx;

namespace Garvotor.Sylania.Utils
{
    public static class ConcatMapExtension
    {
        /// <summary>
        /// Runs the selector for one source item at a time: a later item waits in a queue until the
        /// previous inner stream completes.
        /// </summary>
        private class SelectConcatObservable<T>
        {
            private readonly Func<T, IObservable<T>> selector;
            private readonly IObservable<T> source;

            private readonly List<Item<T>> items;
            private int refCount;

            public SelectConcatObservable(IObservable<T> source, Func<T, IObservable<T>> selector)
            {
                this.source = source;
                this.selector = selector;
                items = new List<Item<T>>();
            }

            public IObservable<T> Run()
            {
                // WaitItemTurn decides when each item reaches the selector; OnItemComplete
                // releases the next queued item.
                var result = source.SelectMany(item => WaitItemTurn(item))
                    .SelectMany(item => selector(item).DoOnCompleted(OnItemComplete));

                // Fires once when each inner stream completes, however many values it emitted.
                return result;
            }

            /// <summary>
            /// refCount counts items started but not yet released by a completion; only the first
            /// runs at once, the rest wait in FIFO order.
            /// </summary>
            private IObservable<T> WaitItemTurn(T val)
            {
                refCount += 1;
                if (refCount == 1)
                    return Observable.Return(val);

                var item = new Item<T>(val);
                items.Add(item);
                return item.observer;
            }

            /// <summary>
            /// Releasing an item emits synchronously, so the selector for the next item starts
            /// inside this call.
            /// </summary>
            private void OnItemComplete()
            {
                refCount--;
                if (items.Count == 0)
                    return;

                var item = items[0];
                items.RemoveAt(0);
                item.emit();
            }

            private class Item<T1>
            {
                public readonly Action emit;
                public readonly Subject<T1> observer;

                public Item(T1 val)
                {
                    observer = new Subject<T1>();
                    emit = () =>
                    {
                        observer.OnNext(val);
                        observer.OnCompleted();
                    };
                }
            }
        }

        public static IObservable<T> SelectConcat<T>(this IObservable<T> source, Func<T, IObservable<T>> selector)
        {
            var runner = new SelectConcatObservable<T>(source, selector);
            return runner.Run();
        }
    }
}
