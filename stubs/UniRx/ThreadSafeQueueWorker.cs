// Stands in for UniRx.InternalUtil.ThreadSafeQueueWorker: the queue of actions the main thread dispatcher runs.
// Actions may be queued from any thread; ExecuteAll runs those queued so far, and those they queue wait for the
// next call.
using System;
using System.Collections.Generic;

namespace UniRx.InternalUtil
{
    public class ThreadSafeQueueWorker
    {
        private readonly object gate = new object();
        private List<Action> waiting = new List<Action>();
        private List<Action> running = new List<Action>();

        public void Enqueue(Action action)
        {
            lock (gate)
            {
                waiting.Add(action);
            }
        }

        public void ExecuteAll(Action<Exception> unhandledExceptionCallback)
        {
            lock (gate)
            {
                var swap = running;
                running = waiting;
                waiting = swap;
            }
            try
            {
                foreach (var action in running)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception ex)
                    {
                        unhandledExceptionCallback(ex);
                    }
                }
            }
            finally
            {
                running.Clear();
            }
        }
    }
}
