using System;
using UniRx.Util;

namespace UniRx
{
    /// <summary>
    /// A scheduler whose clock (in ticks) moves only when told to: AdvanceTo and AdvanceBy run, in due order, the
    /// actions due by then, setting the clock to each one's due time as it runs.
    /// </summary>
    public abstract class VirtualTimeSchedulerBase : IScheduler
    {
        protected VirtualTimeSchedulerBase()
            : this(0)
        {
        }

        protected VirtualTimeSchedulerBase(long initialClock)
        {
            Clock = initialClock;
        }

        public long Clock { get; protected set; }

        public DateTimeOffset Now
        {
            get { return new DateTimeOffset(Clock, TimeSpan.Zero); }
        }

        public abstract IDisposable ScheduleAbsolute(long dueTime, Action action);

        internal abstract ScheduledItem GetNext();

        public IDisposable Schedule(Action action)
        {
            return ScheduleAbsolute(Clock, action);
        }

        public IDisposable Schedule(TimeSpan dueTime, Action action)
        {
            return ScheduleAbsolute(Clock + Scheduler.Normalize(dueTime).Ticks, action);
        }

        public void AdvanceTo(long time)
        {
            if (time < Clock)
                throw new ArgumentOutOfRangeException("time");
            var next = GetNext();
            while (next != null && next.DueTime.Ticks <= time)
            {
                if (next.DueTime.Ticks > Clock)
                    Clock = next.DueTime.Ticks;
                next.Invoke();
                next = GetNext();
            }
            Clock = time;
        }

        public void AdvanceBy(long time)
        {
            AdvanceTo(Clock + time);
        }
    }
}
