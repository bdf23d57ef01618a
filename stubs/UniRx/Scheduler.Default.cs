// Stands in for UniRx's default time scheduler until the frame-driven main thread scheduler is in.
namespace UniRx
{
    public static partial class Scheduler
    {
        private static IScheduler DefaultTimeBased()
        {
            return ThreadPool;
        }
    }
}
