/*
 * Drives the account settings page. On Present it clears pending changes and shows or hides the
 * Facebook widget. It then loads the account settings, fills the view, and clears changes again
 * once loading completes. Edits in the view mark the page dirty through the base class. Saving
 * asks for confirmation, then validates the user name and then the password, shows a dialog error
 * on the first failure, and calls the save action only if both pass. Long-running actions are
 * wrapped so the loader shows while they run, and their subscriptions go into the shared disposer.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PlayerSettings.Core.Domain.Services;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Views;
using Garvotor.Sylania.PlayerSettings.UnityDelivery.Widgets;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Presentation
{
    public class UserAccountSettingsPresenter : SettingsPagePresenter
    {
        /// <summary>
        /// The character removed from the stored user name before it is put in the editable field.
        /// </summary>
        private const string At = "@";

        private readonly Garvotor.Sylania.PlayerSettings.UnityDelivery.Views.AccountSettingsPage view;
        private readonly Disposer subscriptions;
        private readonly PlayerDetails playerDetails;
        private readonly Func<IObservable<Core.Domain.UserAccountSettings>> retrieveAccountSettings;
        private readonly Garvotor.Sylania.Authentication.Presentation.FacebookConnectedWidgetPresenter facebookConnectedWidgetPresenter;
        private readonly Func<List<Country>> retrieveCountries;
        private readonly Func<IObservable<Unit>> loginWithEmail;

        private readonly UnityDelivery.Widgets.UserAccountSettingsDialog userAccountSettingsDialog;
        private readonly UserNameValidator userNameValidator;
        private readonly PasswordValidator passwordValidator;
        /// <summary>
        /// Arguments are the user name, the optional new password and the country code, in that
        /// order.
        /// </summary>
        private readonly Func<string, Maybe<string>, string, IObservable<SaveUserAccountSettingsResult>> saveUserAccountSettings;

        private bool mustLogout;

        protected UserAccountSettingsPresenter() { }

        public UserAccountSettingsPresenter(Garvotor.Sylania.PlayerSettings.UnityDelivery.Views.AccountSettingsPage view, RetrieveAccountSettings retrieveAccountSettings, RetrieveCountries retrieveCountries, SaveUserAccountSettings saveUserAccountSettings, LogInWithEmail loginWithEmail, Garvotor.Sylania.Authentication.Presentation.FacebookConnectedWidgetPresenter facebookConnectedWidgetPresenter, Disposer subscriptions, LoaderView loader, PlayerDetails playerDetails, UnityDelivery.Widgets.UserAccountSettingsDialog userAccountSettingsDialog, UserNameValidator userNameValidator, PasswordValidator passwordValidator)
        {
            this.view = view;
            this.facebookConnectedWidgetPresenter = facebookConnectedWidgetPresenter;
            this.subscriptions = subscriptions;
            // Each action is wrapped in a lambda, so ShowLoading is applied to every call rather
            // than once at construction.
            this.retrieveAccountSettings = () => retrieveAccountSettings.Execute().ShowLoading(loader);
            // The email is read from playerDetails at each call, and the password is an empty
            // string; UnlinkFromFacebook uses this to switch the player to email login.
            this.loginWithEmail = () => loginWithEmail.Execute(playerDetails.GetEmail(), string.Empty).ShowLoading(loader);
            this.saveUserAccountSettings = (userName, password, countryCode) => saveUserAccountSettings.Execute(userName, password, countryCode).ShowLoading(loader);
            this.retrieveCountries = retrieveCountries.Execute;
            this.playerDetails = playerDetails;
            this.userAccountSettingsDialog = userAccountSettingsDialog;
            this.userNameValidator = userNameValidator;
            this.passwordValidator = passwordValidator;
            mustLogout = false;
            // Typing in any field or picking a country marks the page dirty. Country selection is
            // also forwarded through this presenter's own OnCountrySelected event.
            this.view.OnValueChanged += SetAsDirty;
            this.view.OnCountrySelected += SetAsDirty;
            this.view.OnCountryButtonClick += OnCountryButtonClick;
            this.view.OnCountrySelected += () => OnCountrySelected.Invoke();
        }

        public event Action OnCountrySelectionRequest;
        public event Action OnCountrySelected;

        public override void Present()
        {
            ClearChanges();
            PresentFacebookSettings();
            // Changes are cleared again on completion because filling the view sets the input
            // fields' text. That raises OnValueChanged and would otherwise leave the page marked
            // dirty without any user edit.
            IDisposable subscription = retrieveAccountSettings.Invoke()
                .DoOnCompleted(ClearChanges)
                .Do(SetViewDetails)
                .Subscribe();
            subscriptions.Add(subscription);
        }

        private void OnCountryButtonClick()
        {
            // Listeners are told first, then the view builds the list if needed and highlights the
            // current country.
            OnCountrySelectionRequest.Invoke();
            view.PresentCountries();
        }

        private void SetViewDetails(Core.Domain.UserAccountSettings user)
        {
            // For example, a stored name "@player" is shown as "player". Every "@" is removed, not
            // just a leading one. The country list is fetched fresh on each call.
            view.Show(user.Username.Replace(At, string.Empty), user.Email, user.Country, retrieveCountries.Invoke());
        }

        public void PresentFacebookSettings()
        {
            if (playerDetails.IsSocial())
                ShowFacebookSettings();
            else
                HideFacebookSettings();
        }

        private void ShowFacebookSettings()
        {
            // If GetProfile yields nothing, the widget is neither presented nor filled.
            playerDetails.GetProfile().Do(profile =>
            {
                facebookConnectedWidgetPresenter.Present();
                facebookConnectedWidgetPresenter.SetupProfile(profile);
            });
        }

        private void HideFacebookSettings()
        {
            facebookConnectedWidgetPresenter.Hide();
        }

        protected override IObservable<Unit> Save()
        {
            // The subject never emits a value; it only completes. On confirm it completes after
            // the save pipeline completes, and on cancel it completes at once, so callers wait for
            // completion rather than for a result.
            var subject = new Subject<Unit>();
            userAccountSettingsDialog.ViewConfirmationToExit(() =>
            {
                Save(view.GetUsername(), view.GetPassword(), view.GetRepeatedPassword(), view.GetCountry())
                    .DoOnCompleted(() => subject.OnCompleted()).Subscribe();
            }, () => subject.OnCompleted());
            return subject;
        }


        public virtual IObservable<Unit> Save(string userName, Maybe<string> password, Maybe<string> repeatedPassword, string country)
        {
            // The user name is checked first; if it fails, the password is not validated, so at
            // most one error dialog appears. A validation failure returns a single Unit rather
            // than an error, so the caller's completion still runs.
            if (!IsAValidUserName(userName) || !IsAValidPassword(password, repeatedPassword))
                return Observable.ReturnUnit();

            // HandleResult runs on each save result before the result is reduced to Unit.
            return saveUserAccountSettings(userName, password, country).Do(result => HandleResult(userName, password, result)).AsUnitObservable();
        }

        private void HandleResult(string userName, Maybe<string> password, SaveUserAccountSettingsResult result)
        {
            if (result.IsSuccess)
            {
                // On success the local player data is updated to match what was saved. An empty
                // password field (Nothing) records the player as having no password.
                playerDetails.UpdateUserAccount(userName);
                playerDetails.SetHasPassword(password.HasValue);
                userAccountSettingsDialog.ViewSavedSettingsSuccess(() => { });
            }
            else
            {
                userAccountSettingsDialog.ViewSavedSettingsError(result.Error);
            }
        }

        public virtual void UnlinkFromFacebook()
        {
            // Once email login completes, the Facebook widget is hidden.
            IDisposable subscription = loginWithEmail.Invoke()
                .DoOnCompleted(HideFacebookSettings)
                .Subscribe();
            subscriptions.Add(subscription);
        }

        private bool IsAValidPassword(Maybe<string> password, Maybe<string> repeatedPassword)
        {
            PasswordValidatorResult validationResult = passwordValidator.Execute(password, repeatedPassword);
            switch (validationResult)
            {
                // An empty password and a bad length show the same length error.
                case PasswordValidatorResult.EmptyPassword:
                    userAccountSettingsDialog.ViewInvalidPasswordLengthError();
                    return false;
                case PasswordValidatorResult.InvalidPasswordLength:
                    userAccountSettingsDialog.ViewInvalidPasswordLengthError();
                    return false;
                case PasswordValidatorResult.PasswordAndRepeatedPasswordNotMatched:
                    userAccountSettingsDialog.ViewPasswordAndRepeatedPasswordNotMatchedError();
                    return false;
                default:
                    // Any other result that is not Ok returns false without showing a dialog.
                    return validationResult == PasswordValidatorResult.Ok;
            }

        }

        private bool IsAValidUserName(string userName)
        {
            var validationResult = userNameValidator.Execute(userName);
            switch (validationResult)
            {
                case UserNameValidatorResult.EmptyUserName:
                    userAccountSettingsDialog.ViewEmptyUserNameError();
                    return false;
                case UserNameValidatorResult.InvalidUserNameLength:
                    userAccountSettingsDialog.ViewInvalidUserNameLengthError();
                    return false;
                case UserNameValidatorResult.InvalidUserNameFormat:
                    userAccountSettingsDialog.ViewInvalidUserNameFormatError();
                    return false;
                // Each listed failure shows its own error; any other result that is not Ok returns
                // false silently.
                default:
                    return validationResult == UserNameValidatorResult.Ok;
            }
        }
    }
}
