// Stands in for System.Threading.Tasks as Firebase's Unity plugin shipped it for the .NET 3.5
// profile (Unity.Tasks): a Task that finishes once, and runs its ContinueWith actions then.
using System;
using System.Collections.Generic;

namespace System.Threading.Tasks
{
    public class Task
    {
        private readonly object gate = new object();
        private readonly List<Action> continuations = new List<Action>();
        private bool isCompleted;

        internal Task()
        {
        }

        public bool IsCompleted
        {
            get
            {
                lock (gate)
                {
                    return isCompleted;
                }
            }
        }

        public Task ContinueWith(Action<Task> continuation)
        {
            var next = new TaskCompletionSource<bool>();
            // System.Threading.Tasks runs the continuation through a scheduler and faults the
            // returned task if it throws. Here it runs inside Complete, or at once if the task has
            // already finished. A throw escapes to that caller and leaves the returned task
            // unfinished.
            AddContinuation(() =>
            {
                continuation(this);
                next.SetResult(true);
            });
            return next.Task;
        }

        internal void Complete()
        {
            List<Action> toRun;
            lock (gate)
            {
                if (isCompleted)
                {
                    throw new InvalidOperationException("The task has already completed.");
                }
                isCompleted = true;
                toRun = new List<Action>(continuations);
                continuations.Clear();
            }
            foreach (var continuation in toRun)
            {
                continuation();
            }
        }

        private void AddContinuation(Action continuation)
        {
            lock (gate)
            {
                if (!isCompleted)
                {
                    continuations.Add(continuation);
                    return;
                }
            }
            continuation();
        }
    }

    public class Task<TResult> : Task
    {
        private TResult result;

        internal Task()
        {
        }

        public TResult Result
        {
            get { return result; }
        }

        public Task ContinueWith(Action<Task<TResult>> continuation)
        {
            return base.ContinueWith((Task task) => continuation(this));
        }

        internal void Complete(TResult value)
        {
            result = value;
            Complete();
        }
    }

    // What a plugin (here the Firebase stand-in) uses to hand out a Task and finish it later.
    public class TaskCompletionSource<TResult>
    {
        private readonly Task<TResult> task = new Task<TResult>();

        public Task<TResult> Task
        {
            get { return task; }
        }

        public void SetResult(TResult result)
        {
            task.Complete(result);
        }
    }
}
