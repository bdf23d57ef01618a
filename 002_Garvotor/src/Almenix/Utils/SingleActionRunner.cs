using System;
using UniRx;

namespace Almenix.Utils
{
    /// <summary>
    /// Runs one action at a time: while the observable of a run has not ended, a new run gives
    /// nothing (a second tap does not open a second popup).
    /// </summary>
    public class SingleActionRunner
    {
        private bool running;

        public IObservable<T> Run<T>(Func<IObservable<T>> action)
        {
            if (running)
            {
                return Observable.Empty<T>();
            }
            running = true;
            return action().Finally(() => running = false);
        }
    }
}
