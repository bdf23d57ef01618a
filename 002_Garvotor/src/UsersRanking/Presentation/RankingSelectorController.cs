/*
 * Shows either the global or the local ranking, each a RankingView placed in its own container and
 * switched by two toggles in one group. Initialize has to run before DidLoad, which calls the
 * stored presenter. Initialize parents each ranking view into its container and registers both
 * views as widgets so they follow this screen's lifecycle. DidAppear then subscribes the toggles
 * to show or hide their containers and selects the global ranking.
 */
using System;
using UnityEngine.UI;
using UsersRanking.Commons;
using UniRx;
using UnityEngine;

namespace UsersRanking.Presentation {
    public class RankingSelectorController : CompositeUnityView, RankingSelectorView {
        public RectTransform GlobalRankingContainer;
        public RectTransform LocalRankingContainer;

        public ToggleGroup RankingTypeToggleGroup;
        public Toggle GlobalRankingToggle;
        public Toggle LocalRankingToggle;

        private RankingSelectorPresenter presenter;

        private RankingView globalRankingView;
        private RankingView localRankingView;

        public void Initialize(RankingSelectorPresenter presenter, RankingView globalRankingView, RankingView localRankingView) {
            this.presenter = presenter;
            this.globalRankingView = globalRankingView;
            this.localRankingView = localRankingView;

            // The WidgetView locals are what SetContainer and RegisterWidget are called through.
            WidgetView localView = this.localRankingView;
            WidgetView globalView = this.globalRankingView;

            globalView.SetContainer(GlobalRankingContainer);
            localView.SetContainer(LocalRankingContainer);

            RegisterWidget(globalView);
            RegisterWidget(localView);

            RankingTypeToggleGroup.RegisterToggle(LocalRankingToggle);
            RankingTypeToggleGroup.RegisterToggle(GlobalRankingToggle);
        }

        protected override void DidLoad() {
            presenter.DidLoad();
        }

        protected override void DidAppear() {
            presenter.DidAppear();

            // The subscriptions are made before isOn is set, so switching on the global toggle
            // reaches its handler and activates the global container.
            RegisterLifeCycleSubscriptions(ObserveGlobalRankingToggle(),
                                           ObserveLocalRankingToggle());

            // Every appearance resets the selection to global, even if the local toggle was on
            // when the screen last disappeared.
            GlobalRankingToggle.isOn = true;
            RankingTypeToggleGroup.NotifyToggleOn(GlobalRankingToggle);
        }

        private IDisposable ObserveLocalRankingToggle() {
            return LocalRankingToggle.OnValueChangedAsObservable().Subscribe(isOn => {
                LocalRankingContainer.gameObject.SetActive(isOn);
            });
        }

        private IDisposable ObserveGlobalRankingToggle() {
            return GlobalRankingToggle.OnValueChangedAsObservable().Subscribe(isOn => {
                GlobalRankingContainer.gameObject.SetActive(isOn);
            });
        }
    }
}
