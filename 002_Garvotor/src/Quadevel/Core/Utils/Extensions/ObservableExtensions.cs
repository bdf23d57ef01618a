using System;
using UniRx;

namespace Quadevel.Core.Utils.Extensions
{
    /// <summary>
    /// The chat's Rx helpers; SwitchIfEmpty is the one of Commons.Extensions.
    /// </summary>
    public static class ObservableExtensions
    {
        public static UniRx.IObservable<T> SwitchIfEmpty<T>(this UniRx.IObservable<T> source, Func<UniRx.IObservable<T>> other)
        {
            return Commons.Extensions.ListExtensions.SwitchIfEmpty(source, other);
        }
    }
}
