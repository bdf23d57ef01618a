/*
 * Hands the given clan to the user clan repository's Put and returns its Unit observable
 * unchanged.
 */
using Almenix.Core.Domain.Clans;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class SaveUserClan {
    readonly UserClanRepository userClanRepository;

    public SaveUserClan(UserClanRepository userClanRepository) {
      this.userClanRepository = userClanRepository;
    }

    public IObservable<Unit> Execute(Clan clan) => userClanRepository.Put(clan);
  }
}
