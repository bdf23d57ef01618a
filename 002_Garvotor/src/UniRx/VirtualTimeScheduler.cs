/*
 * Keeps scheduled actions in a queue, locking the queue object itself. ScheduleAbsolute wraps each
 * action so it removes its own item before running, and the returned disposable removes the item
 * to cancel it. GetNext throws away cancelled items at the head and returns the head without
 * removing it, or null when the queue is empty.
 */
using System;
using UniRx.InternalUtil;
using UniRx.Util;

namespace UniRx
{
    public abstract class VirtualTimeScheduler : VirtualTimeSchedulerBase
    {
        readonly SchedulerQueue queue = new SchedulerQueue();

        protected VirtualTimeScheduler()
            : base()
        {
        }

        protected VirtualTimeScheduler(long initialClock)
            : base(initialClock)
        {
        }

        internal override ScheduledItem GetNext()
        {
            lock (queue)
            {
                while (queue.Count > 0)
                {
                    var next = queue.Peek();
                    if (next.IsCanceled)
                    {
                        queue.Dequeue();
                    }
                    else
                    {
                        return next;
                    }
                }
            }
            return null;
        }

        public override IDisposable ScheduleAbsolute(long dueTime, Action action)
        {
            if (action == null) throw new ArgumentNullException("ScheduleAbsolute action is null");

            ScheduledItem si = null;

            // The closure captures the variable si, not its current null value, and the item is
            // enqueued only after si is assigned.
            Action a = () =>
            {
                lock (queue) queue.Remove(si);
                action();
            };
            // dueTime is read as ticks: 10,000,000 becomes a TimeSpan of one second.
            var timeSpan = TimeSpan.FromTicks(dueTime);
            si = new ScheduledItem(a, timeSpan);

            lock (queue)
            {
                queue.Enqueue(si);
            }

            // Disposing removes the item under the same lock, so a pending action no longer runs.
            return Disposable.Create(() =>
            {
                lock (queue) queue.Remove(si);
            });
        }
    }
}
