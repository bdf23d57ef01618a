/*
 * Serves clan rankings cache-first. A country code selects the country ranking and its repository;
 * otherwise the general ranking is used. Each path first emits what the matching repository
 * returns. Once that completes, it emits the ranking fetched from the clan service and writes that
 * ranking back to the same repository. A subscriber can therefore receive two lists, cached then
 * fresh.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Service;
using Almenix.Utils;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class GetClansRanking {
    readonly ClansRepository generalClansRankingRepository;
    readonly ClansRepository countryClansRankingRepository;
    readonly ClanService clanService;

    public GetClansRanking(ClansRepository countryClansRankingRepository, ClansRepository generalClansRankingRepository,
                            ClanService clanService) {
      this.countryClansRankingRepository = countryClansRankingRepository;
      this.generalClansRankingRepository = generalClansRankingRepository;
      this.clanService = clanService;
    }

    /// <summary>
    /// SelectOrElse calls GetCountryClansRanking with the code when the Maybe has a value, and
    /// GetGeneralClansRanking when it is Nothing.
    /// </summary>
    public virtual IObservable<IList<ClanModel>> Execute(Maybe<string> country) =>
      country.SelectOrElse(GetCountryClansRanking, GetGeneralClansRanking);

    IObservable<IList<ClanModel>> GetCountryClansRanking(string countryCode) =>
      GetCountryClansRankingFromRepo(countryCode)
        .Concat(GetCountryClansRankingFromService(countryCode)
          .Do(UpdateCountryClansRankingRepository));

    IObservable<IList<ClanModel>> GetGeneralClansRanking() =>
      GetGeneralClansRankingFromRepo()
        .Concat(GetGeneralClansRankingFromService()
          .Do(UpdateGeneralClansRankingRepository));

    IObservable<IList<ClanModel>> GetCountryClansRankingFromRepo(string countryCodeValue) =>
      countryClansRankingRepository.Get()
        .Where(list => ValidateList(countryCodeValue, list));

    /// <summary>
    /// A cached country list is emitted only when it is non-empty and its first clan's location id
    /// matches the requested code, ignoring case. For example, a cached "es" list is dropped when
    /// "fr" is asked for, and an empty list is dropped too.
    /// </summary>
    static bool ValidateList(string countryCodeValue, IList<ClanModel> list) =>
      list.Count > 0 &&
      countryCodeValue.EqualsIgnoreCase(list[0].GetLocationId());

    IObservable<IList<ClanModel>> GetCountryClansRankingFromService(string countryCodeValue) =>
      clanService.GetClansRanking(countryCodeValue.ToMaybe());

    /// <summary>
    /// Put's observable is subscribed on the spot; its completion or error never joins the returned
    /// ranking stream.
    /// </summary>
    void UpdateCountryClansRankingRepository(IList<ClanModel> clansRanking) =>
      countryClansRankingRepository.Put(clansRanking)
        .Subscribe();

    IObservable<IList<ClanModel>> GetGeneralClansRankingFromRepo() =>
      generalClansRankingRepository.Get();

    IObservable<IList<ClanModel>> GetGeneralClansRankingFromService() =>
      clanService.GetClansRanking(Maybe<string>.Nothing);

    void UpdateGeneralClansRankingRepository(IList<ClanModel> clansRanking) =>
      generalClansRankingRepository.Put(clansRanking)
        .Subscribe();
  }
}
