/*
 * A Unity view that turns button clicks into events for its subscribers and switches between three
 * panels, showing one at a time. Each event starts with an empty handler, so raising it with no
 * subscriber does nothing. The email and password fields are read when a button is clicked and are
 * never stored.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.Authentication.UnityDelivery.Views
{
    /// <summary>
    /// The log-in screen: the email first, then the password when the account has one, or the
    /// password recovery when it needs one.
    /// </summary>
    public class AuthenticationView : MonoBehaviour
    {
        [SerializeField] private GameObject emailPanel;
        [SerializeField] private TMP_InputField emailInput;
        [SerializeField] private Button continueButton;
        [SerializeField] private Button cancelButton;
        [SerializeField] private Button facebookLogInButton;
        [SerializeField] private GameObject passwordPanel;
        [SerializeField] private TMP_InputField passwordInput;
        [SerializeField] private Button logInButton;
        [SerializeField] private Button forgotPasswordButton;
        [SerializeField] private Button backToEmailButton;
        [SerializeField] private GameObject recoverPasswordPanel;
        [SerializeField] private Button recoverPasswordButton;

        public event Action<string, string> OnLogin = (email, password) => { };
        public event Action OnCancelLogin = () => { };
        public event Action OnGoBackToEmailInput = () => { };
        public event Action<string> OnRecoverPassword = email => { };
        public event Action OnLogInWithFacebook = () => { };

        void Awake()
        {
            // Continue raises OnLogin with an empty password, and log-in sends the typed one; both
            // read the email field at click time.
            continueButton.onClick.AddListener(() => OnLogin(Email(), string.Empty));
            logInButton.onClick.AddListener(() => OnLogin(Email(), passwordInput.text));
            cancelButton.onClick.AddListener(() => OnCancelLogin());
            facebookLogInButton.onClick.AddListener(() => OnLogInWithFacebook());
            backToEmailButton.onClick.AddListener(() => OnGoBackToEmailInput());
            // The forgot and recover buttons both raise OnRecoverPassword with whatever email is
            // in the field at that moment.
            forgotPasswordButton.onClick.AddListener(() => OnRecoverPassword(Email()));
            recoverPasswordButton.onClick.AddListener(() => OnRecoverPassword(Email()));
        }

        public void ShowEmailInput()
        {
            // Clears the password so that going back to the email step drops the earlier entry.
            passwordInput.text = string.Empty;
            ShowPanel(emailPanel);
        }

        public void ShowPasswordInput()
        {
            ShowPanel(passwordPanel);
        }

        public void ShowRecoverPassword()
        {
            ShowPanel(recoverPasswordPanel);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }

        private void ShowPanel(GameObject panel)
        {
            // Each panel is active only if it is the one passed, so just one of the three is
            // visible. The root object is then activated again, in case Hide ran earlier.
            emailPanel.SetActive(panel == emailPanel);
            passwordPanel.SetActive(panel == passwordPanel);
            recoverPasswordPanel.SetActive(panel == recoverPasswordPanel);
            gameObject.SetActive(true);
        }

        private string Email()
        {
            return emailInput.text;
        }
    }
}
