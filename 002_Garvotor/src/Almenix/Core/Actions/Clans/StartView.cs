/*
 * Chooses the first clan screen by reading the local clan on the given schedulers. A stored clan
 * opens the my-clan screen; no clan opens the search-clan screen with "dashboard".
 */
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Navigations;
using Commons.Extensions;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class StartView {
    readonly GetLocalClan getLocalClan;
    readonly Navigator navigator;

    public StartView(GetLocalClan getLocalClan, Navigator navigator) {
      this.getLocalClan = getLocalClan;
      this.navigator = navigator;
    }

    public void Execute(IScheduler subscribeOnScheduler, IScheduler observeOnScheduler) =>
      getLocalClan.Execute()
        .SubscribeOn(subscribeOnScheduler)
        .ObserveOn(observeOnScheduler)
        .SwitchIfEmpty(() => Observable.Return<Clan>(null))
        .Select(clan => clan.ToMaybe())
        .Subscribe(clan => {
          clan.Match(navigator.CreateMyClanScreen,
                     () => navigator.CreateSearchClanScreen("dashboard"));
        });
  }
}
