/*
 * Shows the unlink-account widget only to players whose details report a social login, and turns
 * the widget's unlink event into a confirm-then-unlink flow. A tap opens a confirmation modal, and
 * the actual unlink runs only through the callback handed to that modal. The unlink observable
 * runs with the loader shown. Success raises OnUnlinkSuccess and failure shows the modal's error
 * message. Every unlink subscription is kept in one Disposer, which Hide releases.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class UnlinkAccountPresenter
    {
        private readonly UnlinkAccountWidgetView view;
        private readonly UnlinkSocialAccount unlinkSocialAccount;
        private readonly PlayerDetails playerDetails;
        private readonly LoaderView loader;
        private readonly Disposer subscriptions;
        private readonly UnLinkedAccountModal unLinkedAccountModal;

        public event Action OnUnlinkSuccess;

        protected UnlinkAccountPresenter() {
        }

        public UnlinkAccountPresenter(UnlinkAccountWidgetView view,
            UnlinkSocialAccount unlinkSocialAccount, PlayerDetails playerDetails,
            UnLinkedAccountModal unLinkedAccountModal, LoaderView loader)
        {
            this.view = view;
            this.unlinkSocialAccount = unlinkSocialAccount;
            this.playerDetails = playerDetails;
            this.unLinkedAccountModal = unLinkedAccountModal;
            this.loader = loader;
            // Subscribing in the constructor means the view can start the flow as soon as the
            // presenter exists, even before Present. Hide does not remove this handler.
            this.view.OnUnlink += OnUnlinkAttempt;
            subscriptions = new Disposer();
        }

        public virtual void Present()
        {
            if (playerDetails.IsSocial()) {
                view.Show();
            }
            else {
                view.Hide();
            }
        }

        public void OnUnlinkAttempt()
        {
            // Unlink is passed as a callback, so nothing is sent unless the modal invokes it.
            unLinkedAccountModal.ShowUnlinkConfirmation(Unlink);
        }

        private void Unlink()
        {
            // The success value is ignored; only completion or error matters here.
            var disposable = unlinkSocialAccount.Execute()
                .ShowLoading(loader)
                .Subscribe(
                    _ => OnUnlink(),
                    OnUnlinkError
                );
            subscriptions.Add(disposable);
        }

        private void OnUnlinkError(Exception obj)
        {
            unLinkedAccountModal.ShowUnlinkError();
        }

        private void OnUnlink()
        {
            OnUnlinkSuccess();
        }

        public virtual void Hide()
        {
            view.Hide();
            // Disposes the subscriptions gathered by Unlink together with hiding the widget.
            subscriptions.Dispose();
        }
    }
}
