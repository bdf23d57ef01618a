/*
 * Polls the online members of one clan every 2000 milliseconds, running the timer on the subscribe
 * scheduler. Each result is delivered on the observe scheduler.
 */
using System;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Domain.Clans;
using Functional.Maybe;
using UniRx;

namespace Almenix.Utils {
  public class ClanOnlineMembersWatcher : OnlineUsersWatcher {
    readonly IScheduler observeOnScheduler;
    readonly IScheduler subscribeOnScheduler;

    IDisposable interval;
    Maybe<string> clanId;
    readonly GetOnlineMembers action;

    public ClanOnlineMembersWatcher(IScheduler observeOnScheduler, IScheduler subscribeOnScheduler,
                                 GetOnlineMembers action, string clanId) {
      this.observeOnScheduler = observeOnScheduler;
      this.subscribeOnScheduler = subscribeOnScheduler;
      this.action = action;
      this.clanId = clanId.ToMaybe();
    }

    public IObservable<OnlineUsers> Observe() =>
      Observable.Interval(TimeSpan.FromMilliseconds(2000), subscribeOnScheduler)
        .SelectMany(_ =>
          clanId.SelectOrElse(
            id => action.Execute(id),
            Observable.Empty<OnlineUsers>))
        .ObserveOn(observeOnScheduler);
  }
}
