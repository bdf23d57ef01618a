/*
 * Drives the invited player's side of a friendly battle invitation. Present shows the invitation
 * in a lazily built view and attaches the accept and reject handlers once. Accepting hides the
 * view and accepts behind the spinner, with OpenBattle as the callback that refreshes the friendly
 * team duel behind the other loader and navigates to it. Rejecting hides the view and sends the
 * rejection with the user reason behind the spinner. None of these subscriptions are kept, so Hide
 * only hides the view.
 */
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Invitations.Presentation
{
    /// <summary>
    /// Someone invited the player to a friendly battle: the invitation shows over the current
    /// screen until it is answered or withdrawn. Accepting opens the friendly battle as the
    /// creator's side does once it sees the answer; rejecting tells the server.
    /// </summary>
    public class GuestInvitationPresenter
    {
        private readonly LazyInit<UnityGuestInvitationView> lazyView;
        private readonly AcceptInvitation acceptInvitation;
        private readonly RejectInvitation rejectInvitation;
        private readonly RefreshBattle refreshBattle;
        private readonly BattleNavigatorGateway battleNavigator;
        private readonly LoaderView spinner;
        private readonly LoaderView willyLoader;
        /// <summary>
        /// Set on the first Present so later invitations reuse the view without attaching OnAccept
        /// and OnReject again, which would make each handler run twice.
        /// </summary>
        private bool viewReady;

        public GuestInvitationPresenter(LazyInit<UnityGuestInvitationView> lazyView,
            AcceptInvitation acceptInvitation, RejectInvitation rejectInvitation, RefreshBattle refreshBattle,
            ToastPresenter toastPresenter, Translator translator, BattleNavigatorGateway battleNavigator,
            LoaderView spinner, LoaderView willyLoader, Metrics metrics)
        {
            this.lazyView = lazyView;
            this.acceptInvitation = acceptInvitation;
            this.rejectInvitation = rejectInvitation;
            this.refreshBattle = refreshBattle;
            this.battleNavigator = battleNavigator;
            this.spinner = spinner;
            this.willyLoader = willyLoader;
        }

        public void Present(Invitation invitation)
        {
            var view = lazyView.Get();
            if (!viewReady)
            {
                viewReady = true;
                view.OnAccept += Accept;
                view.OnReject += Reject;
            }
            view.Show(invitation);
        }

        private void Accept()
        {
            // Hidden before the server call, so only the spinner shows while accepting.
            lazyView.Get().Hide();
            // OpenBattle is handed in as the first callback and the second callback does nothing,
            // so a failure here opens no battle and shows nothing.
            acceptInvitation.Execute(OpenBattle, _ => { }).ShowLoading(spinner).Subscribe();
        }

        private void OpenBattle()
        {
            refreshBattle.Execute(BattleMatchMode.FRIENDLY_TEAM_DUEL)
                .ShowLoading(willyLoader, battle => battle.HasValue
                    ? battleNavigator.NavigateToBattle(battle.Value)
                    : Observable.ReturnUnit())
                .Subscribe();
        }

        private void Reject()
        {
            lazyView.Get().Hide();
            rejectInvitation.Execute(RejectInvitationReason.USER.GetMetricsName()).ShowLoading(spinner).Subscribe();
        }

        public void Hide()
        {
            // Avoids building the view just to hide it when no invitation was presented.
            if (lazyView.Instantiated)
            {
                lazyView.Get().Hide();
            }
        }
    }
}
