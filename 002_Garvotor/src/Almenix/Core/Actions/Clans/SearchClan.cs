/*
 * Searches clans through the clan service, except for one specific highlight query, which is
 * served cache-first. For that query, the stored highlight list is emitted first, followed by the
 * fresh service result, which is also written back to the highlight repository.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using UniRx;
using WebSocketSharp;

namespace Almenix.Core.Actions.Clans {
  public class SearchClan {
    readonly ClanService clanService;
    readonly ClansRepository highlightClansRepository;

    public SearchClan(ClanService clanService, ClansRepository highlightClansRepository) {
      this.clanService = clanService;
      this.highlightClansRepository = highlightClansRepository;
    }

    public virtual IObservable<IList<ClanModel>> Execute(SearchCondition condition) =>
      IsHighlightClansCondition(condition)
        ? SearchHighlightClans(condition)
        : SearchClans(condition);

    IObservable<IList<ClanModel>> SearchHighlightClans(SearchCondition condition) =>
      highlightClansRepository.Get().Concat(GetHighlightClansFromService(condition));

    IObservable<IList<ClanModel>> SearchClans(SearchCondition condition) => clanService.SearchClan(condition);

    IObservable<IList<ClanModel>> GetHighlightClansFromService(SearchCondition condition) =>
      SearchClans(condition).Do(clan => highlightClansRepository.Put(clan).Subscribe());

    /// <summary>
    /// A condition counts as the highlight query only when name and members are empty, location,
    /// from and size are set, and type equals the Open clan type id. Any other combination goes
    /// straight to the service.
    /// </summary>
    public bool IsHighlightClansCondition(SearchCondition condition) =>
      condition.name.IsNullOrEmpty() &&
      !condition.location.IsNullOrEmpty() &&
      ClanType.Open.GetId().Equals(condition.type) &&
      condition.members.IsNullOrEmpty() &&
      !condition.from.IsNullOrEmpty() &&
      !condition.size.IsNullOrEmpty();
  }
}
