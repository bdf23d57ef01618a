/*
 * Drives the clan ranking screen that holds a global and a local ranking widget, each in its own
 * container. A toggle group switches which container is visible. Clicking a clan in either list
 * opens a clan info popup as an overlay, which dismisses itself through the callback given to it.
 * Initialize places and registers the widgets, and DidAppear subscribes to toggles and clicks
 * before switching to the global list.
 */
using System;
using Commons;
using UsersRanking.Commons;
using WidgetView = UsersRanking.Commons.WidgetView;
using Almenix.Presentation.Clans.ClanInfo;
using Almenix.Presentation.Clans.MyClan;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Almenix.Presentation.Clans.Ranking
{
    public class RankingSelectorController : CompositeUnityView, RankingSelectorView {
        public RectTransform GlobalRankingContainer;
        public RectTransform LocalRankingContainer;
        public ToggleGroup RankingTypeToggleGroup;
        public Toggle GlobalRankingToggle;
        public Toggle LocalRankingToggle;

        private RankingSelectorPresenter presenter;
        private RankingView globalRankingView;
        private RankingView localRankingView;

        public void Initialize(RankingSelectorPresenter presenter, RankingView globalRankingView, RankingView localRankingView)
        {
            this.presenter = presenter;
            this.globalRankingView = globalRankingView;
            this.localRankingView = localRankingView;
            // The ranking views are handled as WidgetView for container placement and
            // registration.
            WidgetView localRankingWidgetView = this.localRankingView;
            WidgetView globalRankingWidgetView = this.globalRankingView;
            globalRankingWidgetView.SetContainer(GlobalRankingContainer);
            localRankingWidgetView.SetContainer(LocalRankingContainer);

            RegisterWidget(globalRankingWidgetView);
            RegisterWidget(localRankingWidgetView);

            // Both toggles share one group, so switching one on switches the other off.
            RankingTypeToggleGroup.RegisterToggle(LocalRankingToggle);
            RankingTypeToggleGroup.RegisterToggle(GlobalRankingToggle);
        }

        protected override void DidLoad()
        {
            presenter.DidLoad();
        }

        protected override void DidAppear()
        {
            presenter.DidAppear();
            // The toggle observers are registered before isOn is set below, so the initial switch
            // already drives container visibility.
            RegisterLifeCycleSubscriptions(
                ObserveGlobalRankingEvents(),
                ObserveLocalRankingEvents(),
                ObserveGlobalRankingToggle(),
                ObserveLocalRankingToggle()
            );
            GlobalRankingToggle.isOn = true;
            // NotifyToggleOn turns the other toggle of the group off, so the local container is
            // hidden through its observer.
            RankingTypeToggleGroup.NotifyToggleOn(GlobalRankingToggle);
        }

        private IDisposable ObserveLocalRankingToggle() {
            return LocalRankingToggle.OnValueChangedAsObservable()
                    .Subscribe(isOn =>
                    {
                        // Container visibility mirrors the toggle state directly.
                        LocalRankingContainer.gameObject.SetActive(isOn);
                    });
        }

        private IDisposable ObserveGlobalRankingToggle() {
            return GlobalRankingToggle.OnValueChangedAsObservable()
                    .Subscribe(isOn =>
                    {
                        // Same rule as the local toggle, for the global container.
                        GlobalRankingContainer.gameObject.SetActive(isOn);
                    });
        }

        private IDisposable ObserveGlobalRankingEvents() {
            return globalRankingView.OnItemClickAsObservable().Subscribe(itemClicked => {
                // The clicked ranking row becomes a ClanViewModel for the popup, tagged
                // "clan_ranking". Closing the popup dismisses the overlay.
                var clanClicked = new ClanViewModel(itemClicked);
                var clanInfoPopup = ClanInfoProvider.ProvideView(clanClicked, "clan_ranking", () => {
                    DismissOverlay();
                });
                PushOverlayView(clanInfoPopup);
            });
        }

        private IDisposable ObserveLocalRankingEvents() {
            // Identical handling for the local list, with the same "clan_ranking" tag.
            return localRankingView.OnItemClickAsObservable().Subscribe(itemClicked => {
                var clanClicked = new ClanViewModel(itemClicked);
                var clanInfoPopup = ClanInfoProvider.ProvideView(clanClicked, "clan_ranking", () => {
                    DismissOverlay();
                });
                PushOverlayView(clanInfoPopup);
            });
        }
    }
}
