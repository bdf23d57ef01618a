/*
 * Returns a cold stream: on subscription a UniRx timer waits for the given delay, then the filter
 * action is invoked with the filter and its results are passed on.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Friends.Core.Domain
{
    public class FilterDelayerService
    {
        public virtual IObservable<List<UserProfile>> Delay(Func<string, IObservable<List<UserProfile>>> filterAction, string filter,
            TimeSpan searchDelay)
        {
            return Observable.Timer(searchDelay).SelectMany(_ => filterAction(filter));
        }
    }
}
