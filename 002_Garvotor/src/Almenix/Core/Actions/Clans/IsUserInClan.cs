/*
 * Emits true when the locally stored clan's id equals clanId and false when it differs. When the
 * repository emits no clan, SwitchIfEmpty supplies false.
 */
using UniRx;
using Commons.Extensions;

namespace Almenix.Core.Actions.Clans {
  public class IsUserInClan {
    readonly Domain.Clans.UserClanRepository userClanRepository;

    public IsUserInClan(Domain.Clans.UserClanRepository userClanRepository) {
      this.userClanRepository = userClanRepository;
    }

    public IObservable<bool> Execute(string clanId) =>
      userClanRepository.Get()
        .Select(clan => clan.Id.Equals(clanId))
        .SwitchIfEmpty(() => Observable.Return(false));
  }
}
