/*
 * Holds the logic of the clan search screen behind the SearchClanView interface. On create, and
 * whenever the query is empty, it searches featured clans for the player's country. When offline,
 * it first waits for a connection and then a location. A non-empty query searches by name. Each
 * search runs through SearchClan with a one-second timeout, and results become view models with a
 * header row before reaching the view. The search paths and the click handlers share
 * lastSearchCondition, and the click handlers use it to tag navigation and analytics as
 * search_results or featured_clans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Actions.Clans;
using Almenix.Core.Actions.Connection;
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Emblems;
using Almenix.Core.Domain.Clans.Events;
using Almenix.Core.Infrastructure;
using Almenix.Core.Infrastructure.Clans;
using Almenix.Core.Infrastructure.Utils;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Garvotor.I18n;
using Functional.Maybe;
using UniRx;
using ClanItemViewModel = Almenix.Presentation.Clans.Models.ClanItemViewModel;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Presentation.Clans.SearchClans
{
    public class SearchClanPresenter
    {
        public const string UXScreenKey = "SearchClanScreen";

        private readonly SearchClanView view;
        private readonly Navigator navigator;
        private readonly I18nTexts i18NTexts;
        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly SingleActionRunner singleActionRunner = new SingleActionRunner();
        private readonly SearchClan searchClan;
        private readonly IsConnected isConnected;
        private readonly GetLocation getLocation;
        private readonly SearchCondition highlightClansSearchCondition;
        private readonly GetConnectionChanges getConnectionChanges;

        private readonly EmblemService emblemService;
        /// <summary>
        /// Analytics sink that receives screen views, named-search result counts and clan info
        /// views.
        /// </summary>
        private readonly Subject<AnalyticsEvent> clanTrackingSubject;
        
        /// <summary>
        /// Starts as a featured clans condition for the stored user location's country, or the
        /// default when none is stored, so click referrals resolve before any search has finished.
        /// </summary>
        private SearchCondition lastSearchCondition =
            SearchCondition.ForHighlightClans(
                UserConfigurations.LoggedUserLocation.Select((location) => location.CountryCode).OrElseDefault());

        public SearchClanPresenter(SearchClanView view,
            Navigator navigator,
            I18nTexts i18NTexts,
            SearchClan searchClan,
            IsConnected isConnected,
            GetLocation getLocation,
            GetConnectionChanges getConnectionChanges,
            EmblemService emblemService,
            Subject<AnalyticsEvent> clanTrackingSubject)
        {
            this.view = view;
            this.navigator = navigator;
            this.i18NTexts = i18NTexts;
            this.searchClan = searchClan;
            this.isConnected = isConnected;
            this.getLocation = getLocation;
            this.getConnectionChanges = getConnectionChanges;
            this.emblemService = emblemService;
            this.clanTrackingSubject = clanTrackingSubject;
        }

        public void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }
        }
        

        public void OnResume(string referral)
        {
            AlmeNixLog.Info(this, "AlmenixLifeCycle OnResume SearchClan screen");
            // Each resume records a screen view with the referral that opened the screen.
            clanTrackingSubject.OnNext(ViewSearchClanAnalyticsEvent.Create(referral));
        }

        private void SearchHighlightClans()
        {
            IObservable<LocationInfo> location;

            // Offline, the search waits on connection changes and acts only on a reconnect while
            // the view shows no list, then asks for the location.
            if (!isConnected.Execute())
            {
                location = getConnectionChanges.Execute().Where(status => status && !view.HasSearchResults())
                    .SelectMany(status => getLocation.Execute());
            }
            else
            {
                location = getLocation.Execute();
            }

            // The subscription lives until OnDestroy, so on the offline path every qualifying
            // reconnect starts another featured search; country codes are lowercased before the
            // condition is built.
            disposables.Add(location
                .Select((info) => info.CountryCode.ToLower())
                .Subscribe((countryCode) =>
                {
                    lastSearchCondition = SearchCondition.ForHighlightClans(countryCode);
                    // Featured searches pass empty error and offline handlers, so their failures
                    // leave the screen as it was.
                    SearchClans(
                        () => { },
                        () => { },
                        lastSearchCondition);
                })
            );
        }

        public void OnNavigateToCreateClanScreenButton()
        {
            navigator.NavigateToCreateClan("search_clan");
        }

        public void OnSearchClanButtonPressed(string nameCondition = null)
        {
            // When the extension reports the text as null or empty, the featured clans path runs,
            // with no error popups.
            if (nameCondition.IsNullOrEmpty())
            {
                SearchHighlightClans();
            }
            else
            {
                // The condition is stored before the request returns, so the referral reflects the
                // latest search started.
                lastSearchCondition = new SearchCondition {name = nameCondition};
                SearchClans(
                    () => { ShowErrorPopup("TID_clan_unable_to_search"); },
                    () => { ShowErrorPopup("TID_inbox_error"); },
                    lastSearchCondition);
            }
        }

        private void SearchClans(
            Action doOnError,
            Action doWhenOffline,
            SearchCondition condition = null)
        {
            // Connectivity is checked first; offline, no request is made and doWhenOffline runs
            // instead.
            if (isConnected.Execute())
            {
                // If no list arrives within one second, Timeout raises an error and doOnError
                // runs; a list that does arrive is tracked first and then shown.
                disposables.Add(singleActionRunner
                    .Run(() => searchClan.Execute(condition))
                    .Timeout(TimeSpan.FromSeconds(1))
                    .Subscribe(
                        list =>
                        {
                            TrackViewClanResults(list, condition);
                            UpdateSearchResult(list);
                        },
                        exception => { doOnError(); }
                    ));
            }
            else
            {
                doWhenOffline();
            }
        }

        private void TrackViewClanResults(IList<ClanModel> list, SearchCondition condition)
        {
            // Only named searches are tracked, with the query and the number of clans found.
            if (!string.IsNullOrEmpty(condition.name))
            {
                clanTrackingSubject.OnNext(NavigationSearchResultsAnalyticsEvent.Create(
                    condition.name,
                    list.Count));
            }
        }

        private void ShowErrorPopup(string localizationKey)
        {
            navigator.ShowMessagePopup(i18NTexts.GetText(localizationKey));
        }

        private void UpdateSearchResult(IList<ClanModel> clans)
        {
            // An empty list switches the view to its empty state instead of showing a lone header.
            if (clans.Count == 0)
            {
                view.ShowEmptySearchResult();
            }
            else
            {
                // The header goes in at index 0, so clans occupy 1 to n; 3 clans give the view 4
                // rows.
                var headerItemViewModel =
                    new HeaderItemViewModel {Title = i18NTexts.GetText("TID_clan_join_list")};
                var clansList = clans.Select(ToViewModel).ToList();
                clansList.Insert(0, headerItemViewModel);
                view.ShowSearchResult(clansList.ToList());
            }
        }

        private global::Clans.Items.IClanViewModel ToViewModel(ClanModel model)
        {
            // A missing member count becomes 0, and the emblem is looked up by its id through
            // EmblemService.
            return new ClanItemViewModel()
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
        
        public void OnClanItemClick(ClanItemViewModel item, int position)
        {
            var itemDto = new SearchClanItemDto
            {
                id = item.Id,
                name = item.Name,
                members = item.MembersCount,
                emblem = item.Emblem.Id
            };

            // The popup gets the position passed in by the view together with the current search
            // referral.
            navigator.ShowClanInfoPopup(itemDto, GetSearchTypeReferral(), position);
            TrackViewClanInfo(item, position);
        }
        
        private void TrackViewClanInfo(ClanItemViewModel item, int position)
        {
            clanTrackingSubject.OnNext(ViewClanInfoAnalyticsEvent.Create(
                GetSearchTypeReferral(),
                item.Clantype.GetId(),
                position,
                item.LocationId));
        }

        private string GetSearchTypeReferral()
        {
            // A non-empty name in the last condition marks a typed search; anything else counts as
            // featured.
            return !string.IsNullOrEmpty(lastSearchCondition.name) ? "search_results" : "featured_clans";
        }

        public void OnCreate()
        {
            // The first search on create is always the featured one.
            SearchHighlightClans();
        }

        public void OnPause()
        {
        }
    }
}
