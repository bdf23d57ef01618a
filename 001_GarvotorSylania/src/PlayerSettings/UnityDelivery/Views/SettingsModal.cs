/*
 * Unity modal that holds the general and account settings pages. It opens and closes through its
 * popup handler and moves between pages by setting animator triggers. Its buttons only raise
 * events for close, logout and back. A back request through BackAble closes the modal the same way
 * the close button does.
 */
using System;
using Garvotor.Sylania.Authentication.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Garvotor.Sylania.PlayerSettings.UnityDelivery.Views
{
    public class SettingsModal : MonoBehaviour, BackAble
    {
        [SerializeField] private PopupDisplayHandler popupDisplayHandler;
        [SerializeField] private Animator navigationAnimator;
        [SerializeField] private Button closeButton;
        [SerializeField] private Button logoutButton;
        [SerializeField] private Button backToGeneralButton;
        [SerializeField] private Button backToAccountButton;
        [SerializeField] private GeneralSettingsPage generalPage;
        [SerializeField] private AccountSettingsPage accountPage;

        public event Action OnCloseEvent;
        public event Action OnLogoutEvent;
        public event Action OnBackEvent;

        private void Awake()
        {
            // Both back buttons raise the same OnBackEvent, and the listener decides where to go.
            closeButton.onClick.AddListener(() => OnCloseEvent());
            logoutButton.onClick.AddListener(() => OnLogoutEvent());
            backToGeneralButton.onClick.AddListener(() => OnBackEvent());
            backToAccountButton.onClick.AddListener(() => OnBackEvent());
            // The popup handler is bound to this object here, before Open or Close can use it.
            popupDisplayHandler.Setup(gameObject);
        }

        public void OnBack()
        {
            OnCloseEvent();
        }

        public virtual void Open()
        {
            // Open subscribes by itself and returns nothing. Close returns the observable, so the
            // caller subscribes and can wait for the close to finish.
            popupDisplayHandler.Open().Subscribe();
        }

        public virtual IObservable<Unit> Close()
        {
            return popupDisplayHandler.Close("close");
        }

        public virtual GeneralSettingsPage GetGeneralPage()
        {
            return generalPage;
        }

        public virtual AccountSettingsPage GetAccountPage()
        {
            return accountPage;
        }

        public virtual FacebookConnectedWidget GetFacebookUnlinkAccountWidget()
        {
            return accountPage.GetFacebookUnlinkAccountWidget();
        }

        public virtual void GoToAccountPage()
        {
            // Page moves depend on the animator controller having triggers with these exact names.
            navigationAnimator.SetTrigger("UserAccount");
        }

        public void GoToCountrySelection()
        {
            navigationAnimator.SetTrigger("CountrySelection");
        }

        public void GoBack()
        {
            navigationAnimator.SetTrigger("Back");
        }
    }
}
