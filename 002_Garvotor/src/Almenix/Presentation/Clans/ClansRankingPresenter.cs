/*
 * Presents a general and a country clan ranking in a view, passing the player's own clan, or
 * Nothing, along with each list. On resume, Init sets the tab texts and the item click handler,
 * asks whether the player has a clan, and maps that clan to a view model or to Nothing. It then
 * requests both rankings and maps each ClanModel list to view models. Tab presses and item clicks
 * switch the shown list and push analytics events into a shared subject. Every subscription goes
 * into one CompositeDisposable that OnDestroy disposes, and a SerialDisposable inside it holds the
 * single wait for reconnection used while offline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Clans.Items;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Domain.Countries;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Presentation.Clans.InfoClan;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Almenix.Infrastructure.Factories;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Presentation.Clans
{
    public class ClansRankingPresenter
    {
        private readonly ClansRankingView clansRankingView;
        private readonly GetClansRanking getClansRanking;
        private readonly GetLocation getLocation;
        /// <summary>
        /// Collects every subscription the presenter makes, so one Dispose in OnDestroy ends them
        /// all.
        /// </summary>
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        /// <summary>
        /// Holds at most one pending wait for reconnection; assigning a new Disposable disposes the
        /// one it replaces.
        /// </summary>
        private readonly SerialDisposable connectionSubscription = new SerialDisposable();
        private readonly EmblemService emblemService;
        private readonly Navigator navigator;
        /// <summary>
        /// Shared analytics stream; this presenter only pushes events into it with OnNext.
        /// </summary>
        private readonly Subject<AnalyticsEvent> clanTrackingSubject;
        private readonly HasLocalClan hasLocalClan;
        private readonly GetLocalClan getLocalClan;
        private readonly IsConnected isConnected;
        private readonly GetConnectionChanges getConnectionChanges;
        private readonly I18nTexts i18nTexts;
        private readonly CountryService countryService;

        public ClansRankingPresenter(ClansRankingView clansRankingView, GetClansRanking getClansRanking,
            GetLocation getLocation, EmblemService emblemService, Navigator navigator, I18nTexts i18nTexts,
            CountryService countryService, Subject<AnalyticsEvent> clanTrackingSubject,
            HasLocalClan hasLocalClan, GetLocalClan getLocalClan, IsConnected isConnected, GetConnectionChanges getConnectionChanges)
        {
            this.clansRankingView = clansRankingView;
            this.getClansRanking = getClansRanking;
            this.getLocation = getLocation;
            this.emblemService = emblemService;
            this.navigator = navigator;
            this.clanTrackingSubject = clanTrackingSubject;
            this.hasLocalClan = hasLocalClan;
            this.getLocalClan = getLocalClan;
            this.isConnected = isConnected;
            this.getConnectionChanges = getConnectionChanges;
            this.i18nTexts = i18nTexts;
            this.countryService = countryService;
            // Registering the serial disposable here means OnDestroy also cancels a wait for
            // reconnection that has not fired yet.
            disposables.Add(connectionSubscription);
        }

        /// <summary>
        /// Init runs straight away even when offline, so the tab texts and click handler are set at
        /// once. When offline, it runs again on the next change to connected. Only one such
        /// subscription is kept, and it ends after that reload.
        /// </summary>
        public void OnResume()
        {
            Init();
            // Each OnResume while offline replaces the previous connection subscription.
            if (!isConnected.Execute())
            {
                // Where keeps only true statuses and Take(1) completes after the first of them, so
                // Init runs once per reconnection and the subscription then ends.
                connectionSubscription.Disposable =
                    getConnectionChanges.Execute().Where(status => status).Take(1)
                        .Subscribe(status => { Init(); });
            }
        }

        /// <summary>
        /// Each call adds fresh subscriptions to disposables without removing earlier ones; they
        /// all stay alive until OnDestroy.
        /// </summary>
        private void Init()
        {
            SetCountryTabText();
            // The general tab is labelled with the localized name of the configured default
            // country.
            clansRankingView.SetGeneralTabText(i18nTexts.GetText(Configuration.DefaultCountry.Name));
            clansRankingView.SetOnClanItemClick(OnClanItemClick);
            ConfigureRankings();
            clansRankingView.ToggleLocalRanking();
        }

        private void ConfigureRankings()
        {
            // LoadRankings runs once for every value hasLocalClan emits, and each run starts both
            // ranking requests again.
            disposables.Add(hasLocalClan.Execute()
                                        .SelectMany(hasClan => GetLocalClan(hasClan))
                                        .Subscribe(LoadRankings));
        }

        private UniRx.IObservable<Maybe<IClanViewModel>> GetLocalClan(bool hasClan)
        {
            // Without a clan, Observable.Return emits Nothing at once, so the rankings still load
            // for players who have no clan.
            return hasClan ? getLocalClan.Execute().Select(ToViewModel).Select(MaybeConvertions.ToMaybe) : Observable.Return(Maybe<IClanViewModel>.Nothing);
        }

        private void LoadRankings(Maybe<IClanViewModel> userClan)
        {
            // The general and country requests are subscribed separately, so an error in one
            // leaves the other running.
            disposables.Add(GetGeneralClansRankingObservable()
                .Subscribe(
                    clansRanking =>
                    {
                        // A general result switches to the general list only if the country list
                        // is not showing, so a late response does not override the player's choice
                        // of the country tab.
                        if (!clansRankingView.IsCountryRankingVisible()) { clansRankingView.ShowGeneralClansRanking(); }
                        clansRankingView.LoadGeneralClansRanking(clansRanking, userClan);
                    },
                    HandleGeneralRankingException));

            disposables.Add(
                GetCountryClansRankingObservable()
                    .Subscribe(clansRanking => { clansRankingView.LoadCountryClansRanking(clansRanking, userClan); },
                        HandleCountryRankingException)
            );
        }

        private void HandleCountryRankingException(Exception exception)
        {
            // Only timeouts raise a popup here, and only while the country list is what the player
            // sees; other errors pass silently.
            if (exception is TimeoutException && clansRankingView.IsCountryRankingVisible())
            {
                navigator.ShowMessagePopup(i18nTexts.GetText("TID_inbox_error"));
            }
        }

        private void HandleGeneralRankingException(Exception exception)
        {
            // Because && binds before ||, the popup shows for a timeout while the general list is
            // visible, or for any exception while the country list or the tab row is hidden. For
            // example, a non-timeout error with the tab row hidden still shows it.
            if (exception is TimeoutException && clansRankingView.IsGeneralRankingVisible() || (!clansRankingView.IsCountryRankingVisible() || !clansRankingView.IsRankingTypeTabsVisible()))
            {
                navigator.ShowMessagePopup(i18nTexts.GetText("TID_inbox_error"));
            }
        }

        public void OnGeneralButtonPressed()
        {
            clansRankingView.ShowGeneralClansRanking();
            clansRankingView.HideCountryClansRanking();
            TrackNavClanRankingEvent("clans", "general");
        }

        public void OnCountryButtonPressed()
        {
            clansRankingView.ShowCountryClansRanking();
            clansRankingView.HideGeneralClansRanking();
            // The country tab is reported to analytics as "local".
            TrackNavClanRankingEvent("clans", "local");
        }

        private void TrackNavClanRankingEvent(string rankingType, string rankingTab)
        {
            // Tracking takes two steps: each country code from getLocation triggers a hasLocalClan
            // query, and each answer from that query emits one event. Each press adds two
            // subscriptions to disposables.
            disposables.Add(getLocation.Execute().Select(info => info.CountryCode).Subscribe(countryCode =>
            {
                EmitViewRankingAnalyticsEvent(rankingType, rankingTab, countryCode);
            }));
        }

        private void EmitViewRankingAnalyticsEvent(string rankingType, string rankingTab, string countryCode)
        {
            disposables.Add(
                hasLocalClan.Execute().Select(ToNavClanRankingHasClanAnalyticsParam).Subscribe(hasClan => {
                    clanTrackingSubject.OnNext(ViewRankingAnalyticsEvent.Create(rankingType, rankingTab, countryCode, hasClan));
                }));
        }

        private static string ToNavClanRankingHasClanAnalyticsParam(bool hasLocalClan)
        {
            return hasLocalClan ? "yes" : "no";
        }

        private UniRx.IObservable<IList<IClanViewModel>> GetGeneralClansRankingObservable()
        {
            // Passing Nothing in place of a country code is what gives the general list; the
            // country version passes the player's code.
            return getClansRanking.Execute(Maybe<string>.Nothing)
                                  .Select(ToViewModelList);
        }

        private UniRx.IObservable<IList<IClanViewModel>> GetCountryClansRankingObservable()
        {
            // SelectMany starts a ranking request for each country code that getLocation emits.
            return getLocation.Execute().Select(info => info.CountryCode)
                              .SelectMany(countryCode => getClansRanking.Execute(countryCode.ToMaybe()))
                              .Select(ToViewModelList);
        }

        private void SetCountryTabText()
        {
            disposables.Add(getLocation.Execute().Select(locationInfo => GetText(locationInfo))
                                       .Subscribe(clansRankingView.SetCountryTabText));
        }

        private string GetText(LocationInfo locationInfo)
        {
            // The localized country name is lowercased before CapitalLetter is applied to it.
            return i18nTexts.GetText(locationInfo.CountryName).ToLower().CapitalLetter();
        }

        private IList<IClanViewModel> ToViewModelList(IList<ClanModel> clans)
        {
            return clans.Select(ToViewModel).ToList();
        }

        /// <summary>
        /// A missing member amount becomes 0 through OrElse; the emblem is resolved from its id
        /// through emblemService.
        /// </summary>
        private IClanViewModel ToViewModel(ClanModel model)
        {
            return new ClanItemViewModel
            {
                Id = model.GetId(),
                Name = model.GetName(),
                MembersCount = model.GetMembersAmount().OrElse(0),
                Score = model.GetScore(),
                Emblem = emblemService.Find(model.GetEmblemId()),
                Clantype = model.GetClanType(),
                LocationId = model.GetLocationId()
            };
        }

        /// <summary>
        /// Maps the player's own clan from its domain model. The emblem is looked up by its id, as
        /// in the ranking mapping.
        /// </summary>
        private IClanViewModel ToViewModel(Almenix.Core.Domain.Clans.Clan clan)
        {
            // MembersCount here is the size of the loaded Members collection, while the ranking
            // mapping uses the amount the model reports.
            return new ClanItemViewModel()
            {
                Id = clan.Id,
                Name = clan.Name,
                MembersCount = clan.Members.Count,
                Score = clan.Score,
                Emblem = emblemService.Find(clan.Emblem.Id),
                Clantype = clan.ClanType,
                LocationId = clan.Location.Id
            };
        }

        /// <summary>
        /// The referral tab is read before the popup opens, and the click is tracked right after
        /// opening without waiting for the popup. Only a successful join leads on to the social
        /// tab.
        /// </summary>
        private void OnClanItemClick(ClanItemViewModel item, int position)
        {
            SearchClanItemDto searchClanItem = GenerateSearchClanItemDto(item);
            var tabName = GetTabNameReferral();
            var fixedPosition = FixPosition(position);
            disposables.Add(navigator.ShowClanInfoPopup(searchClanItem, tabName,  fixedPosition)
                .Where(infoEvent => InfoClanPopupEvent.OnJoinSucceed.Equals(infoEvent))
                .Subscribe(_ => { clansRankingView.NavigateToSocialTab(); }));
            TrackViewClanInfo(item, fixedPosition, tabName);
        }

        /// <summary>
        /// Turns the view's zero-based index into a one-based rank, so the item at index 0 is
        /// reported as position 1.
        /// </summary>
        private static int FixPosition(int position)
        {
            return position + 1;
        }

        /// <summary>
        /// The popup DTO copies only the id, name, member count and emblem id; item.Emblem is read
        /// for its Id, so it has to be set.
        /// </summary>
        private static SearchClanItemDto GenerateSearchClanItemDto(ClanItemViewModel item)
        {
            SearchClanItemDto searchClanItem = new SearchClanItemDto()
            {
                id = item.Id,
                name = item.Name,
                members = item.MembersCount,
                emblem = item.Emblem.Id
            };
            return searchClanItem;
        }

        private void TrackViewClanInfo(ClanItemViewModel item, int position, string tabNameReferral)
        {
            ClanAnalyticsEvent clanAnalyticsEvent =
                ViewClanInfoAnalyticsEvent.Create(tabNameReferral, item.Clantype.GetId(), position, item.LocationId);
            clanTrackingSubject.OnNext(clanAnalyticsEvent);
        }

        private string GetTabNameReferral()
        {
            // Any state other than the general list being visible, including neither list showing,
            // is reported as "ranking_local".
            return clansRankingView.IsGeneralRankingVisible() ? "ranking_general" : "ranking_local";
        }

        public void onPause()
        {
        }

        public void OnDestroy()
        {
            // The IsDisposed check makes a second OnDestroy call harmless.
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
        }
    }

    public static class ClansRankingViewFactory
    {
        /// <summary>
        /// Builds the presenter with its dependencies from ClanProvider; the argument order has to
        /// match the constructor.
        /// </summary>
        public static ClansRankingPresenter ProvideClansRankingPresenter(ClansRankingView view)
        {
            return new ClansRankingPresenter(view, ClanProvider.ProvideGetClansRanking(),
                ClanProvider.ProvideGetLocation(), ClanProvider.ProvideEmblemService(), ClanProvider.ProvideNavigator(),
                ClanProvider.ProvideI18nTexts(), ClanProvider.ProvideCountryService(), ClanProvider.ProvideClanAnalyticsEventSubject(),
                ClanProvider.ProvideHasLocalClan(), ClanProvider.ProvideGetLocalClan(), ClanProvider.ProvideIsConnected(), ClanProvider.ProvideGetConnectionChanges());
        }
    }
}
