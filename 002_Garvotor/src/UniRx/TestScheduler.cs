/*
 * A virtual-time scheduler for tests that moves a due time earlier than Clock up to Clock, so an
 * action scheduled in the past runs at the current virtual time.
 */
using System;
using UniRx.InternalUtil;

namespace UniRx
{
    public class TestScheduler : VirtualTimeScheduler
    {
        public TestScheduler()
            : base()
        {

        }

        public override IDisposable ScheduleAbsolute(long dueTime, Action action)
        {
            if (dueTime < Clock) dueTime = Clock;
            return base.ScheduleAbsolute(dueTime, action);
        }
    }
}
