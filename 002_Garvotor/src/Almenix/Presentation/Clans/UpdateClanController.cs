/*
 * Drives the screen that edits an existing clan. It creates its own presenter on load and hands it
 * the clan model stored earlier by UpdateModel, so UpdateModel has to run before DidLoad. Button
 * subscriptions start on appear. The emblem and country buttons open overlay pickers that report
 * back to the presenter, the type button shows a timed tooltip, cancel goes back, and confirm
 * sends the entered fields to the presenter. The presenter then calls back through the setters,
 * the confirm enable methods, navigation and the error toast.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Presentation.Clans.Countries;
using Almenix.Presentation.Clans.Emblems;
using Almenix.Presentation.Clans.MyClan;
using Almenix.Presentation.Services;
using Almenix.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using ViewNavigator.Infrastructure.Behaviours;
using UnityText = UnityEngine.UI.Text;

namespace Almenix.Presentation.Clans
{
    public class UpdateClanController : UnityView, UpdateClanView
    {
        /// <summary>
        /// The tooltip's display time, in seconds.
        /// </summary>
        private const int ActiveTimeTooltip = 2;
        public InputField TitleInputField;
        public InputField DescriptionInputField;
        public Image EmblemSelectedImage;
        public Button SelectEmblemButton;
        public GameObject Tooltip;
        public Button ClanTypeButton;
        public UnityText SelectedCountryText;
        public Button SelectCountryButton;
        public Button ConfirmButton;
        public Button CancelButton;
        private UpdateClanPresenter presenter;
        /// <summary>
        /// Set only by NavigateToMyClan; MakeMyClanViewAsRoot needs that call to have happened
        /// first.
        /// </summary>
        private MyClanController myClanView;
        private ClanViewModel clanViewModel;

        protected override void DidLoad()
        {
            // The presenter is created here rather than when the controller is made, so it exists
            // only from DidLoad onward.
            presenter = UpdateClanProvider.ProvideUpdateClanPresenter(this);
            presenter.OnLoad();
            // Passes the model stored by UpdateModel, which is null if UpdateModel was never
            // called.
            presenter.UpdateModel(clanViewModel);
        }

        protected override void DidAppear()
        {
            RegisterLifeCycleSubscriptions(
                SelectEmblemButtonObservable(),
                ClanTypeButtonObservable(),
                SelectCountryButtonObservable(),
                CancelButtonObservable(),
                ConfirmButtonObservable()
            );
        }

        protected override void DidUnload()
        {
            presenter.OnUnload();
            // The game object is destroyed after the presenter has unloaded.
            Destroy(gameObject);
        }

        public void EnableConfirmButton()
        {
            // Switches the Button component itself on and off, which decides whether clicks are
            // handled.
            ConfirmButton.enabled = true;
        }

        public void DisableConfirmButton()
        {
            ConfirmButton.enabled = false;
        }

        public void NavigateToMyClan(ClanViewModel model)
        {
            // The own-clan screen is pushed with referral "edit_clan", and the reference is kept
            // for MakeMyClanViewAsRoot.
            myClanView = MyClanProvider.ProvideView(model, "edit_clan");
            PushView(myClanView);
        }

        public void MakeMyClanViewAsRoot(ClanViewModel model)
        {
            // Refreshes the pushed own-clan screen with the model and makes it root.
            myClanView.MakeMeRootWith(model);
        }

        public void Rollback()
        {
            GoBack();
        }

        public void ShowErrorMessage(string errorMessage)
        {
            // The toast is parented to this screen's transform and stays for 4 seconds.
            Toast.Create(errorMessage, TimeSpan.FromSeconds(4),
                transform).Show();
        }

        private IDisposable SelectEmblemButtonObservable()
        {
            return SelectEmblemButton.OnClickAsObservable()
                .Subscribe(_ => { ShowSelectEmblem(); });
        }

        private IDisposable ClanTypeButtonObservable()
        {
            // Each click shows the tooltip and starts its own 2-second timer, and any timer hides
            // it. Clicks at 0 s and 1.5 s hide it at 2 s, not 3.5 s.
            return ClanTypeButton.OnClickAsObservable()
                .Do(_ => Tooltip.SetActive(true))
                .SelectMany(_ => Observable.Timer(TimeSpan.FromSeconds(ActiveTimeTooltip)))
                .Subscribe(_ => Tooltip.SetActive(false));
        }

        private IDisposable SelectCountryButtonObservable()
        {
            return SelectCountryButton.OnClickAsObservable()
                .Subscribe(_ => { ShowSelectCountry(); });
        }

        private IDisposable CancelButtonObservable()
        {
            return CancelButton.OnClickAsObservable().Subscribe(_ => { GoBack(); });
        }

        private IDisposable ConfirmButtonObservable()
        {
            // The presenter call sits in Do, and the empty Subscribe only activates the chain.
            // ObserveOnMainThread comes after Do, so it does not move the presenter call.
            return ConfirmButton.OnClickAsObservable()
                .Do(_ =>
                {
                    var title = TitleInputField.text;
                    var description = DescriptionInputField.text;
                    // The type sent is always ClanType.Open; the clan type button only shows the
                    // tooltip.
                    var clanType = ClanType.Open;
                    presenter.OnConfirmButtonPressed(title, description, clanType);
                })
                .ObserveOnMainThread()
                .Subscribe();
        }

        private void ShowSelectEmblem()
        {
            // The picker starts from the presenter's current emblem and reports the choice to the
            // presenter's callback.
            var selectEmblemView = SelectEmblemProvider.ProvideView(
                presenter.GetSelectedEmblem(), presenter.OnEmblemSelected);
            PushOverlayView(selectEmblemView);
        }

        private void ShowSelectCountry()
        {
            // Same pattern as the emblem picker, for the country.
            var selectCountryView = SelectCountryProvider.ProvideView(
                presenter.GetSelectedCountry(), presenter.OnCountrySelected);
            PushOverlayView(selectCountryView);
        }

        public void SetTitle(string clanName)
        {
            TitleInputField.text = clanName;
        }

        public void SetDescription(string description)
        {
            DescriptionInputField.text = description;
        }

        public void SetCountry(string countryName)
        {
            SelectedCountryText.text = countryName.CapitalLetter();
        }

        public void SetEmblem(Emblem emblem)
        {
            // The image is activated in case it was hidden, then given the emblem's sprite.
            EmblemSelectedImage.gameObject.SetActive(true);
            EmblemSelectedImage.sprite = EmblemSpriteService.GetSprite(emblem.ResourceId);
        }

        public void UpdateModel(ClanViewModel model)
        {
            // The model is only stored; it reaches the presenter in DidLoad, so a call after
            // loading has no effect on the presenter.
            clanViewModel = model;
        }
    }
}
