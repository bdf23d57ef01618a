/*
 * Hosts the clan ranking screen and acts as the view its presenter drives. OnCreate builds the
 * presenter with this controller as its view. It then clones one clan list prefab into each of the
 * general and country containers and reads an optional social-tab callback from the bundle. On
 * every resume the two ranking toggles are subscribed again and feed the presenter's button
 * handlers. The presenter then shows or hides the containers, fills the lists and sets the tab
 * texts through the public view methods. OnDestroy disposes the toggle subscriptions and the
 * presenter.
 */
using System;
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.Models;
using Almenix.Presentation.Navigations;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Almenix.Presentation.Clans.ClansRankingViewFactory;

namespace Almenix.Presentation.Clans {
    public class ClansRankingController : ScreenLifeCycle, ClansRankingView {
        /// <summary>
        /// Bundle key for an Action that opens the social tab, read once in OnCreate.
        /// </summary>
        private const string NavigateSocialTabKey = "navigate_social_tab";

        public GameObject GeneralRankingContainer;
        public GameObject CountryRankingContainer;

        private ClansRankingPresenter presenter;

        private GameObject generalClanList;
        private GameObject countryClanList;

        private ClanListController generalClanListController;
        private ClanListController countryClanListController;
        /// <summary>
        /// Empty when the bundle carried no Action under the key, which makes NavigateToSocialTab
        /// do nothing.
        /// </summary>
        private Maybe<Action> navigateToSocialTab;

        /// <summary>
        /// Holds the toggle subscriptions. RegisterSubscriptions replaces it on each resume.
        /// </summary>
        CompositeDisposable disposables = new CompositeDisposable ();

        public ToggleGroup RankingTypeToggleGroup;
        public Toggle GlobalRankingToggle;
        public Toggle CountryRankingToggle;
        public Text GlobalRankingTabText;
        public Text CountryRankingTabText;

        /// <summary>
        /// Builds a bundle that carries only the referral. The two child lists get theirs from here
        /// too, with "ranking_general" and "ranking_local".
        /// </summary>
        public static Bundle GetBundle (string referral = "") {
            var bundle = new Bundle ();
            bundle.SetReferral (referral);
            return bundle;
        }

        public override void OnCreate (Bundle bundle) {
            base.OnCreate (bundle);

            presenter = ProvideClansRankingPresenter (this);

            ConfigureGeneralRanking (GeneralRankingContainer.transform);
            ConfigureCountryRanking (CountryRankingContainer.transform);

            // Registering both toggles lets NotifyToggleOn in ToggleLocalRanking and
            // ToggleGlobalRanking switch the other one off.
            RankingTypeToggleGroup.RegisterToggle(CountryRankingToggle);
            RankingTypeToggleGroup.RegisterToggle(GlobalRankingToggle);

            navigateToSocialTab = bundle.Get<Action> (NavigateSocialTabKey);
            
        }
        
        /// <summary>
        /// Subscriptions are registered before the presenter resumes, so any toggle change the
        /// presenter makes during OnResume already reaches it. UniRx also emits a toggle's current
        /// value on subscribe, so the toggle that is already on calls its handler at once.
        /// </summary>
        public override void OnResume (string referral) {
            RegisterSubscriptions ();
            presenter.OnResume ();
        }
        
        /// <summary>
        /// Toggle subscriptions stay alive while paused. They are only replaced on the next resume
        /// or disposed in OnDestroy.
        /// </summary>
        public override void OnPause () {
            presenter.onPause ();
        }

        public void ShowGeneralClansRanking () {
            GeneralRankingContainer.SetActive (true);
        }

        public void ShowCountryClansRanking () {
            CountryRankingContainer.SetActive (true);
        }

        public void HideGeneralClansRanking () {
            GeneralRankingContainer.SetActive (false);
        }

        public void HideCountryClansRanking () {
            CountryRankingContainer.SetActive (false);
        }

        public void LoadGeneralClansRanking (IList<global::Clans.Items.IClanViewModel> ranking, Maybe<global::Clans.Items.IClanViewModel> userClan) {
            generalClanListController.LoadClansRanking (ranking, userClan);
        }

        public void LoadCountryClansRanking (IList<global::Clans.Items.IClanViewModel> ranking, Maybe<global::Clans.Items.IClanViewModel> userClan) {
            countryClanListController.LoadClansRanking (ranking, userClan);
        }

        /// <summary>
        /// Both lists get the same click action, so the presenter handles clicks the same way in
        /// either ranking.
        /// </summary>
        public void SetOnClanItemClick (Action<ClanItemViewModel, int> action) {
            generalClanListController.SetOnClickItemAction (action);
            countryClanListController.SetOnClickItemAction (action);
        }

        public void SetGeneralTabText (string globalText) {
            GlobalRankingTabText.text = globalText;
        }

        public void SetCountryTabText (string countryName) {
            CountryRankingTabText.text = countryName;
        }

        public bool IsGeneralRankingVisible () {
            return GeneralRankingContainer.activeSelf;
        }

        public bool IsCountryRankingVisible () {
            return CountryRankingContainer.activeSelf;
        }

        /// <summary>
        /// Reports whether either container is active, not whether any list holds items.
        /// </summary>
        public bool HasRankingResults () {
            return IsGeneralRankingVisible () || IsCountryRankingVisible ();
        }

        /// <summary>
        /// Does nothing when the bundle had no callback.
        /// </summary>
        public void NavigateToSocialTab () {
            navigateToSocialTab.Do(navigate => {
                navigate.Invoke();
            });
        }

        public bool IsRankingTypeTabsVisible(){
            return true;
        }
        
        /// <summary>
        /// Setting isOn fires the subscribed value-changed stream, which calls
        /// presenter.OnCountryButtonPressed. NotifyToggleOn then turns the global toggle off.
        /// </summary>
        public void ToggleLocalRanking() {
            CountryRankingToggle.isOn = true;
            RankingTypeToggleGroup.NotifyToggleOn(CountryRankingToggle);
        }
        
        public void ToggleGlobalRanking() {
            GlobalRankingToggle.isOn = true;
            RankingTypeToggleGroup.NotifyToggleOn(GlobalRankingToggle);
        }
        
        /// <summary>
        /// Loads and clones the ClanList prefab, places it under the given container, and starts
        /// its controller with the "ranking_general" referral. ConfigureCountryRanking follows the
        /// same steps with "ranking_local".
        /// </summary>
        private void ConfigureGeneralRanking (Transform transform) {
            generalClanList = Instantiate(Resources.Load("Clans/Items/ClanList")) as GameObject;
            generalClanListController = generalClanList.GetComponent<ClanListController> ();
            generalClanListController.ConfigureGameObject (transform);
            generalClanListController.OnCreate (GetBundle ("ranking_general"));            
        }
        
        private void ConfigureCountryRanking (Transform transform) {
            countryClanList = Instantiate(Resources.Load("Clans/Items/ClanList")) as GameObject;
            countryClanListController = countryClanList.GetComponent<ClanListController> ();
            countryClanListController.ConfigureGameObject (transform);
            countryClanListController.OnCreate (GetBundle ("ranking_local"));
        }

        /// <summary>
        /// Disposes the subscriptions only if they are not already disposed, then lets the
        /// presenter release its own resources.
        /// </summary>
        private void OnDestroy()
        {
            if (!disposables.IsDisposed)
            {
                disposables.Dispose();
            }

            presenter.OnDestroy();
        }

        /// <summary>
        /// A new composite replaces the field on each resume after the previous one is disposed, so
        /// only the latest subscriptions stay active, and OnDestroy disposes them.
        /// </summary>
        private void RegisterSubscriptions() {
            disposables.Dispose ();
            // Each stream lets through only true values. When one toggle switches off as the other
            // switches on, only the one switched on calls the presenter.
            disposables = new CompositeDisposable () {
                GlobalRankingToggle.OnValueChangedAsObservable ().Where (isOn => isOn).Subscribe (_ => {
                    presenter.OnGeneralButtonPressed ();
                }),
                CountryRankingToggle.OnValueChangedAsObservable ().Where (isOn => isOn).Subscribe (_ => {
                    presenter.OnCountryButtonPressed ();
                })
            };
        }
    }
}
