using System;

namespace Garvotor.Utilities.Rx
{
    /// <summary>
    /// Ties a subscription to a Disposer, the way UniRx's AddTo ties it to a collection.
    /// </summary>
    public static class DisposerExtensions
    {
        public static T AddTo<T>(this T disposable, Disposer disposer) where T : IDisposable
        {
            disposer.Add(disposable);
            return disposable;
        }
    }
}
