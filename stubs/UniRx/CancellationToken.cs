// Stands in for UniRx.CancellationToken (net35 has none in System.Threading): tells a coroutine started by
// Observable.FromCoroutine that its subscription was disposed.
using System;

namespace UniRx
{
    public struct CancellationToken
    {
        private readonly ICancelable source;

        public CancellationToken(ICancelable source)
        {
            this.source = source;
        }

        public static CancellationToken None
        {
            get { return new CancellationToken(); }
        }

        public bool IsCancellationRequested
        {
            get { return source != null && source.IsDisposed; }
        }

        public void ThrowIfCancellationRequested()
        {
            if (IsCancellationRequested)
            {
                throw new OperationCanceledException();
            }
        }
    }
}
