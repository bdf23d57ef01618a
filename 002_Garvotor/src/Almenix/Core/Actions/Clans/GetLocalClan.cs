/*
 * Reads the user's clan from the local repository. For each clan emitted, it pushes the member
 * count into the shared total-members subject before passing the clan on.
 */
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetLocalClan {
    readonly Domain.Clans.UserClanRepository provideClanRepository;
    readonly Subject<int> totalMembersSubject;

    public GetLocalClan(Domain.Clans.UserClanRepository provideClanRepository, Subject<int> totalMembersSubject) {
      this.provideClanRepository = provideClanRepository;
      this.totalMembersSubject = totalMembersSubject;
    }

    public virtual IObservable<Domain.Clans.Clan> Execute() =>
      provideClanRepository.Get()
        .Do(clan => totalMembersSubject.OnNext(clan.GetMemberAmount()));
  }
}
