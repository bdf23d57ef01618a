/*
 * Drives the screen for creating or editing a clan, as a view that forwards button and input
 * events to a CreateClanPresenter. The bundle carries a mode string, plus an optional clan or a
 * pending creation request, and the presenter uses them to fill the form through setters such as
 * SetClanName and SelectCountry. The presenter reads the form back through getters such as
 * GetClanTitle and GetSelectedLocationId. The three static builders produce the bundles this
 * screen expects.
 */
using System.Collections.Generic;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Countries;
using Almenix.Presentation.Navigations;
using Almenix.Presentation.Services;
using Garvotor.I18n;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Almenix.Presentation.Clans {
    public class CreateClanController : ScreenLifeCycle, CreateClanView {
        /// <summary>
        /// The bundle key under which the mode string is stored and read.
        /// </summary>
        private const string modeParam = "mode";
        public I18nText Title;
        public Button CreateButton;
        public Button NavigateToSearchScreenButton;
        public InputField TitleInputField;
        public InputField DescriptionInputField;
        public Button ClanTypeTooltipButton;
        public Button SelectEmblemButton;
        public Button SelectCountryButton;
        public Text SelectedCountryText;
        public Text ClanTypeTxt;
        public string ClanTypeId;
        public Image EmblemSelectedImage;
        public GameObject Tooltip;
        public GameObject MissingNameGameObject;
        public Text NameValidationText;
        private CreateClanPresenter presenter;
        private UniRx.CompositeDisposable disposables;
        /// <summary>
        /// This id is reported until SelectEmblem replaces it.
        /// </summary>
        private string SelectedEmblemId = "Emblem0";
        /// <summary>
        /// Null until SelectCountry runs, so GetSelectedLocationId must not be called before a
        /// country is selected.
        /// </summary>
        private Country SelectedCountry;

        public override void OnPause() {
        }

        /// <summary>
        /// Clears the old name error before the presenter reacts to the screen returning.
        /// </summary>
        public override void OnResume(string referral) {
            CleanValidations();
            presenter.OnResume(referral);
        }

        /// <summary>
        /// The presenter must exist before subscriptions that call it. Init receives the mode, clan
        /// and request from the bundle before OnCreate lets the presenter fill the view. The mode
        /// value is required, and each of the static bundle builders sets it.
        /// </summary>
        public override void OnCreate(Bundle bundle) {
            base.OnCreate(bundle);
            presenter = CreateClanViewFactory.ProvideCreateClanPresenter(this);
            RegisterSubscriptions();
            presenter.Init(bundle.Get<string>(modeParam).Value, bundle.Get<Clan>(), bundle.Get<CreateClanRequest>());
            presenter.OnCreate();
        }

        /// <summary>
        /// Every UI subscription lives in one CompositeDisposable, which OnDestroy releases.
        /// </summary>
        private void RegisterSubscriptions() {
            disposables = new CompositeDisposable {
                CreateButton.OnClickAsObservable().Subscribe(_ => {
                    presenter.OnCreateClanPressed();
                }),

                SelectEmblemButton.OnClickAsObservable().Subscribe(_ => {
                    presenter.OnSelectEmblemPressed();
                }),

                SelectCountryButton.OnClickAsObservable().Subscribe(_ => {
                    presenter.OnSelectCountryPressed();
                }),

                NavigateToSearchScreenButton.OnClickAsObservable().Subscribe(_ => {
                    presenter.OnCancelPressed();
                }),

                ClanTypeTooltipButton.OnClickAsObservable().Subscribe(_ => {
                    presenter.OnTooltipButtonPressed();
                }),

                Tooltip.GetComponent<Image>().OnPointerClickAsObservable().Subscribe(_ => {
                    HideTooltip();
                }),

                TitleInputField.OnValueChangedAsObservable().Subscribe(value => {
                    presenter.OnClanNameInputValueChanged();
                }),
            };
        }

        public string GetClanTitle() {
            return TitleInputField.text;
        }

        public string GetClanDescription() {
            return DescriptionInputField.text;
        }

        public string GetSelectedEmblemId() {
            return SelectedEmblemId;
        }

        public string GetSelectedLocationId() {
            return SelectedCountry.Id;
        }

        /// <summary>
        /// Explicit interface member that delegates to the private parser of ClanTypeId.
        /// </summary>
        ClanType CreateClanView.GetSelectedClanType() {
            return GetSelectedClanType();
        }

        /// <summary>
        /// Intentionally empty: clan types are set through SetSelectedClanType.
        /// </summary>
        public void LoadClanTypes(IList<ClanType> clanTypes) {
        }

        public void HideClanNameRequiredError() {
            MissingNameGameObject.SetActive(false);
        }

        public void ShowClanNameRequiredError(string errorMessage) {
            MissingNameGameObject.SetActive(true);
            NameValidationText.text = errorMessage;
        }

        /// <summary>
        /// Resets both the visibility and the text of the name error, unlike
        /// HideClanNameRequiredError, which keeps the text.
        /// </summary>
        public void CleanValidations() {
            MissingNameGameObject.SetActive(false);
            NameValidationText.text = string.Empty;
        }

        public void SelectCountry(Country country) {
            SelectedCountry = country;
            SelectedCountryText.text = country.Name;
        }

        public void SetClanName(string name) {
            TitleInputField.text = name;
        }

        public void SetClanDescription(string description) {
            DescriptionInputField.text = description;
        }

        /// <summary>
        /// Shows the emblem image and records the emblem id that GetSelectedEmblemId will report.
        /// </summary>
        public void SelectEmblem(Emblem emblem) {
            EmblemSelectedImage.gameObject.SetActive(true);
            EmblemSelectedImage.sprite = EmblemSpriteService.GetSprite(emblem.ResourceId);
            SelectedEmblemId = emblem.Id;
        }

        public void ShowTooltip() {
            Tooltip.SetActive(true);
        }

        public void HideTooltip() {
            Tooltip.SetActive(false);
        }

        public void SetFocusOnClanTitleInput() {
            TitleInputField.Select();
        }

        /// <summary>
        /// The stored id is what GetSelectedClanType later parses into a ClanType.
        /// </summary>
        public void SetSelectedClanType(string clanTypeId, string text) {
            ClanTypeId = clanTypeId;
            ClanTypeTxt.text = text;
        }

        /// <summary>
        /// Changes the localization key of the I18nText found under the create button.
        /// </summary>
        public void SetActionButtonLocalizationKey(string text) {
            CreateButton.GetComponentInChildren<I18nText>().localizationId = text;
        }

        public void SetTitleLocalizationKey(string text) {
            Title.localizationId = text;
        }

        private ClanType GetSelectedClanType() {
            return ClanTypeId.ToClanType();
        }

        /// <summary>
        /// Restores an unfinished creation: the request is stored without a key and the mode is
        /// taken as given.
        /// </summary>
        public static Bundle GetRecoverCreationBundle(CreateClanRequest createClanRequest, string referral, string modeId) {
            var bundle = new Bundle();
            bundle.Set(createClanRequest);
            bundle.SetReferral(referral);
            bundle.Set(modeId, modeParam);
            return bundle;
        }

        /// <summary>
        /// Edit mode: the existing clan is stored so the presenter can fill the form from it.
        /// </summary>
        public static Bundle GetBundle(Clan clan, string referral) {
            var bundle = new Bundle();
            bundle.Set(clan);
            bundle.SetReferral(referral);
            bundle.Set("editMode", modeParam);
            return bundle;
        }

        /// <summary>
        /// Create mode carries only the referral and the mode.
        /// </summary>
        public static Bundle GetBundle(string referral) {
            var bundle = new Bundle();
            bundle.SetReferral(referral);
            bundle.Set("createMode", modeParam);
            return bundle;
        }

        /// <summary>
        /// Releases the UI subscriptions once, then lets the presenter release its own resources.
        /// </summary>
        private void OnDestroy() {
            if (!disposables.IsDisposed) {
                disposables.Dispose();
            }
            presenter.OnDestroy();
        }
    }
}
