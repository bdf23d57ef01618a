/*
 * Reports whether the user clan repository holds a clan. The repository is checked when Execute is
 * called, not on subscription, so a later subscriber gets that earlier answer.
 */
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class HasLocalClan {
    readonly Domain.Clans.UserClanRepository userClanRepository;

    public HasLocalClan(Domain.Clans.UserClanRepository userClanRepository) {
      this.userClanRepository = userClanRepository;
    }

    public IObservable<bool> Execute() =>
      Observable.Return(!userClanRepository.IsEmpty());
  }
}
