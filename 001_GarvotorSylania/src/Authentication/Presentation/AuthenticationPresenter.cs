/*
 * Drives the email and Facebook sign-in screen. View events call Login, RecoverPassword,
 * LogInWithFacebook and the navigation helpers. Login checks the email format first; on success it
 * goes home, and on failure the error is mapped to a LoginErrorReason that picks the next view
 * step or modal. An unknown email leads, after confirmation, to Register. Every action shows the
 * loader while it runs, and Hide cancels the tracked login and registration subscriptions before
 * the screen leaves for home.
 */
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.Core.Errors;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Authentication.UnityDelivery.Views;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using System;
using System.Text.RegularExpressions;
using Garvotor.Utilities.Rx;
using UniRx;
using Unit = UniRx.Unit;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class AuthenticationPresenter : Hideable
    {
        private const string EmailAddressPattern =
            @"[a-zA-Z0-9\+\._\%\-\+]{1,256}\@[a-zA-Z0-9][a-zA-Z0-9\-]{0,64}(\.[a-zA-Z0-9][a-zA-Z0-9\-]{1,25})+";

        /// <summary>
        /// The view is created lazily; GetView wires its events, and Hide checks IsInstantiated so
        /// that hiding does not create it.
        /// </summary>
        private readonly LazyInit<AuthenticationView> view;
        private readonly RegistrationModal registrationModal;
        private readonly Metrics metrics;
        private readonly AuthenticationNavigator authenticationNavigator;
        /// <summary>
        /// Holds the login and registration subscriptions so Hide can dispose them; the
        /// password-reset and Facebook subscriptions are not added here.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();
        private readonly Func<string, string, IObservable<Unit>> login;
        private readonly Func<string, IObservable<Unit>> registerEmailUser;
        private readonly Func<string, IObservable<ResetPasswordResult>> resetPassword;
        private readonly Func<IObservable<LoginWithFacebookResult>> loginWithFacebook;

        protected AuthenticationPresenter()
        {
        }

        public AuthenticationPresenter(LogInWithEmail loginAction,
            RegisterEmailUser registerEmailUserAction,
            ResetPassword resetPasswordAction,
            LazyInit<AuthenticationView> view, 
            LoaderView loader, 
            RegistrationModal registrationModal,
            Metrics theMetrics, 
            AuthenticationNavigator authenticationNavigator,
            LoginWithFacebook loginWithFacebookAction)
        {
            // Each action is wrapped with ShowLoading on the loader, so the presenter keeps only
            // these functions and neither the actions nor the loader.
            login = (email, password) => loginAction.Execute(email, password)
                .ShowLoading(loader);

            registerEmailUser = email => registerEmailUserAction.Execute(email)
                .ShowLoading(loader);

            resetPassword = email => resetPasswordAction.Execute(email)
                .ShowLoading(loader);

            metrics = theMetrics;
            this.authenticationNavigator = authenticationNavigator;

            loginWithFacebook = () => loginWithFacebookAction.Execute()
                .ShowLoading(loader);

            this.registrationModal = registrationModal;
            this.view = view;
        }

        private AuthenticationView GetView()
        {
            // Event handlers are attached in the callback passed to view.Get, so every use of the
            // view goes through GetView rather than through view directly.
            return view.Get(authenticationView =>
            {
                authenticationView.OnLogin += Login;
                authenticationView.OnCancelLogin += PresentLanding;
                authenticationView.OnGoBackToEmailInput += GoToEmailInput;
                authenticationView.OnRecoverPassword += RecoverPassword;
                authenticationView.OnLogInWithFacebook += LogInWithFacebook;
            });
        }

        public void Register(string email)
        {
            // The second callback is the error handler, so the alert shows only when registration
            // fails.
            var disposable = registerEmailUser(email).Subscribe(_ => PresentDashboard(),
                error => registrationModal.ShowUnexpectedAuthenticationErrorAlert());
            subscriptions.Add(disposable);
        }

        public void Present()
        {
            GetView().ShowEmailInput();
        }

        /// <summary>
        /// The password defaults to empty, so the first call sends only the email; a
        /// UserHasPassword reply shows the password input, and the view's OnLogin event calls this
        /// method again.
        /// </summary>
        public void Login(string email, string password = "")
        {
            // A malformed email only shows an alert, and the login action is not called.
            if (IsInvalid(email))
            {
                registrationModal.ShowInvalidEmailFormatAlert();
            }
            else
            {
                DoLogin(email, password);
            }
        }
        
        private void DoLogin(string email, string password = "")
        {
            var disposable = login(email, password)
                .Subscribe(_ => HandleAutomaticLogin(), error => HandleError(email, LoginError.HandleError(error)));
            subscriptions.Add(disposable);
        }

        public void Hide()
        {
            registrationModal.Hide();
            // Disposing cancels any login or registration still running; PresentDashboard calls
            // this before navigating home.
            subscriptions.Dispose();
            if (view.IsInstantiated())
            {
                GetView().Hide();
            }
        }

        public Type GetViewType()
        {
            return typeof(AuthenticationView);
        }

        private bool IsInvalid(string email)
        {
            return !Regex.IsMatch(email, EmailAddressPattern);
        }

        private void GoToEmailInput()
        {
            // Hide disposes the tracked subscriptions and hides the view before the email step is
            // shown again.
            Hide();
            GetView().ShowEmailInput();
        }

        private void HandleAutomaticLogin()
        {
            metrics.LogInWithEmail();
            PresentDashboard();
        }
        private void PresentDashboard()
        {
            Hide();
            authenticationNavigator.GoToHome();
        }

        private void PresentLanding()
        {
            authenticationNavigator.GoToLanding();
        }

        private void HandleError(string email, LoginError loginError)
        {
            // Metrics are logged only for the not-found, has-password and no-password reasons; an
            // invalid password or an unhandled error shows an alert without a metric, and any
            // other reason does nothing.
            if (loginError.Result == LoginErrorReason.UserNotFound)
            {
                // Confirming the modal runs Register with the same email, which goes home on
                // success.
                registrationModal.ShowRegisterNewUserConfirmation(() => { Register(email); });
                metrics.LogInWithEmail(loginError.Result);
            }
            else if (loginError.Result == LoginErrorReason.InvalidPassword)
            {
                registrationModal.ShowInvalidPasswordAlert();
            }
            else if (loginError.Result == LoginErrorReason.UserHasPassword)
            {
                GetView().ShowPasswordInput();
                metrics.LogInWithEmail(loginError.Result);
            }
            else if (loginError.Result == LoginErrorReason.UserHasNoPassword)
            {
                GetView().ShowRecoverPassword();
                metrics.LogInWithEmail(loginError.Result);
            }
            else if (loginError.Result == LoginErrorReason.UnhandledError)
            {
                registrationModal.ShowUnexpectedAuthenticationErrorAlert();
            }
        }

        public void RecoverPassword(string email)
        {
            // The email is trimmed before sending, unlike in Login, which checks it as typed. Only
            // the success and recently-restarted outcomes show a modal, and both modals are given
            // ShowEmailInput as their callback.
            resetPassword(email.Trim()).Subscribe(resetPasswordResult =>
            {
                resetPasswordResult.IfSuccess(() =>
                {
                    registrationModal.ShowResetPasswordWasSent(GetView().ShowEmailInput);
                });

                resetPasswordResult.IfRecentlyRestarted(() =>
                {
                    registrationModal.ShowInvalidResetPassword(GetView().ShowEmailInput);
                });
            });
        }

        public void LogInWithFacebook()
        {
            // This subscription is not added to the tracked subscriptions, so Hide does not cancel
            // it.
            loginWithFacebook().Subscribe(result =>
            {
                // Any result other than Success leaves the screen as it is.
                if (result.Result == LoginWithFacebook.Result.Success)
                {
                    PresentDashboard();
                }
            });
        }
    }
}
