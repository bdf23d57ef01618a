/*
 * Converts a service ClanModel into the domain Clan. The country lookup is an observable, so one
 * Clan is built for each Country that countryService.Find emits. The emblem, by contrast, is
 * looked up directly by id.
 */
using System;
using System.Linq;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Core.Domain.Countries;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Actions.Clans {
  public class MapClan {
    readonly CountryService countryService;
    readonly EmblemService emblemService;

    public MapClan(CountryService countryService, EmblemService emblemService) {
      this.countryService = countryService;
      this.emblemService = emblemService;
    }

    public IObservable<Clan> Execute(ClanModel model) =>
      countryService.Find(model.GetLocationId())
        .Select(location => CreateClan(model, location));

    Clan CreateClan(ClanModel model, Country location) =>
      new Clan() {
        Id = model.GetId(),
        Location = location,
        Code = model.GetCode(),
        Name = model.GetName(),
        Description = model.GetDescription().ToMaybe().OrElse(string.Empty),
        ConversationId = model.GetConversationId(),
        Emblem = emblemService.Find(model.GetEmblemId()),
        ClanType = model.GetClanType(),
        Members = model.GetMembers().Select(m => new Member(m.GetId(), m.GetName(), m.GetRole().ToRole(),
          m.GetScore())).ToList(),
        Score = model.GetScore()
      };
  }
}
