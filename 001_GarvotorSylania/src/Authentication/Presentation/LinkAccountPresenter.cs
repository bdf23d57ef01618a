/*
 * Runs the flow that links a social account to the current email account. A link request from the
 * view triggers CheckSocialAccount, and its result decides the path: with no prior link it asks
 * for confirmation, with a link to a different email it asks for confirmation naming both emails,
 * and with a link to this same email it logs in with the social account directly. A confirmed link
 * calls LinkSocialAccount with the location recorded by Present or PresentFromGamesTab, and
 * success on any path raises OnLinkSuccess. All subscriptions go into one Disposer that Hide
 * releases.
 */
using System;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Core.Actions.Messages;
using Garvotor.Sylania.Authentication.UnityDelivery.Modals;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Authentication.Presentation
{
    public class LinkAccountPresenter
    {
        private readonly LinkAccountWidgetView view;
        private readonly CheckSocialAccount checkSocialAccount;
        private readonly LinkSocialAccount linkSocialAccount;
        private readonly PlayerDetails playerDetails;
        private readonly LoaderView loader;
        private readonly LoginWithFacebook loginWithFacebook;
        private readonly LinkedAccountModal linkedAccountModal;
        private readonly Disposer subscriptions;
        public event Action OnLinkSuccess;
        /// <summary>
        /// Sent with every LinkSocialAccount call; until Present or PresentFromGamesTab runs, it
        /// holds the enum's default value.
        /// </summary>
        private Metrics.LinkSocialAccountLocation usageLocation;

        protected LinkAccountPresenter()
        {
        }
        
        public LinkAccountPresenter(LinkAccountWidgetView view, CheckSocialAccount checkSocialAccount,
            LinkSocialAccount linkSocialAccount, PlayerDetails playerDetails, LoginWithFacebook loginWithFacebook, 
            LinkedAccountModal linkedAccountModal, LoaderView loader)
        {
            this.view = view;
            this.checkSocialAccount = checkSocialAccount;
            this.linkSocialAccount = linkSocialAccount;
            this.playerDetails = playerDetails;
            this.loginWithFacebook = loginWithFacebook;
            this.linkedAccountModal = linkedAccountModal;
            this.loader = loader;

            this.view.OnLink += OnLinkAttempt;
            subscriptions = new Disposer();
        }

        public virtual void Present(Metrics.LinkSocialAccountLocation location)
        {
            usageLocation = location;
            
            // An account that is already social gets no link widget; the location is still
            // recorded above.
            if (playerDetails.IsSocial())
            {
                view.Hide();
                return;
            }
            
            view.Show();

        }

        /// <summary>
        /// Only switches the reported location to Dashboard; it neither shows nor hides the view.
        /// </summary>
        public virtual void PresentFromGamesTab()
        {
            usageLocation = Metrics.LinkSocialAccountLocation.Dashboard;
        }

        public void OnLinkAttempt()
        {
            // The check runs under the loader, and only its result is handled here.
            var subscription = checkSocialAccount.Execute()
                .ShowLoading(loader)
                .Subscribe(ShowConfirm);
                
            subscriptions.Add(subscription);
        }

        private void ShowConfirm(SocialAccountLinkInfo linkInfo)
        {
            // The maybe-email in the link info picks the path: when present it goes to
            // ResolveAlreadyLinkedAccount, and when absent to the plain link confirmation.
            linkInfo.SocialAccountAlreadyLinkedToEmail
                .Do(ResolveAlreadyLinkedAccount(linkInfo))
                .DoWhenAbsent(() => ShowLinkConfirmation(linkInfo));
        }

        private Action<string> ResolveAlreadyLinkedAccount(SocialAccountLinkInfo linkInfo)
        {
            return email =>
            {
                // Example: if the social account is tied to email A and the player is signed in
                // with email B, the user is asked to confirm relinking; if both are email A, no
                // link is made and the app logs in with the social account instead.
                if (email != playerDetails.GetEmail())
                    ShowAlreadyLinkedConfirmation(linkInfo);
                else 
                    DoLoginWithFacebook();
            };
        }

        private void DoLoginWithFacebook()
        {
            // Unlike the other calls, this login runs without the loader, and any result other
            // than Success is ignored.
            var subscription = loginWithFacebook
                .Execute()
                .Subscribe(result => 
                {
                    if (result.Result == LoginWithFacebook.Result.Success)
                    {
                        OnLink();
                    }
                });
            
            subscriptions.Add(subscription);
        }
        
        private void ShowAlreadyLinkedConfirmation(SocialAccountLinkInfo linkInfo)
        {
            linkedAccountModal.ShowAlreadyLinkedConfirmation(linkInfo, playerDetails, () => Link(linkInfo));
        }

        private void ShowLinkConfirmation(SocialAccountLinkInfo linkInfo)
        {
            linkedAccountModal.ShowLinkConfirmation(playerDetails, () => Link(linkInfo));
        }

        private void Link(SocialAccountLinkInfo info)
        {
            // usageLocation is read at this moment, so the location reported is the one set by the
            // latest Present or PresentFromGamesTab.
            var subscription = linkSocialAccount
                .Execute(info, usageLocation)
                .ShowLoading(loader)
                .Subscribe(
                    _ => { OnLink(); },
                    OnLinkError
                );
            
            subscriptions.Add(subscription);
        }

        private void OnLinkError(Exception obj)
        {
            linkedAccountModal.OnLinkError();
        }

        private void OnLink()
        {
            OnLinkSuccess();
        }
        
        public virtual void Hide()
        {
            view.Hide();
            subscriptions.Dispose();
        }
    }
}
