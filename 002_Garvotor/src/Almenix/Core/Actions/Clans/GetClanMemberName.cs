/*
 * Finds the requester's name in the locally stored clan by flattening its members and keeping
 * those whose Id equals requesterId. If no member matches, nothing is emitted.
 */
using System.Linq;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetClanMemberName {

    readonly Domain.Clans.UserClanRepository userClanRepository;
    
    public GetClanMemberName(Domain.Clans.UserClanRepository userClanRepository) {
      this.userClanRepository = userClanRepository;
    }

    public IObservable<string> Execute(string requesterId) => 
      userClanRepository.Get()
        .SelectMany(clan => clan.Members)
        .Where(member => member.Id.Equals(requesterId))
        .Select(member => member.Name);
  }
}
