/*
 * Drives the creator's side of a friendly battle invitation. Present starts the invitation behind
 * a spinner and, once the server returns one, shows the popup and waits for the result. An
 * accepted result refreshes the friendly team duel behind the other loader and navigates to the
 * battle when one comes back; a rejected result shows a translated toast. Cancel runs when the
 * popup is cancelled or loses focus. Every subscription goes into one Disposer, which Hide
 * disposes as it hides the view.
 */
using System;
using Functional.Maybe;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.UnityDelivery;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;
using UniRx;

namespace Garvotor.Sylania.Invitations.Presentation
{
    /// <summary>
    /// The player invites someone to a friendly battle: the popup shows the invitation while it
    /// waits for the answer. Accepted, the battle opens; rejected, a toast says so; the player may
    /// cancel it meanwhile.
    /// </summary>
    public class CreatorInvitationPresenter : Hideable
    {
        private readonly LazyInit<UnityInvitationPopUpView> lazyView;
        private readonly WaitForCurrentInvitationResult waitForResult;
        private readonly CancelInvitation cancelInvitation;
        private readonly ToastPresenter toastPresenter;
        private readonly Translator translator;
        private readonly LoaderView spinner;
        private readonly LoaderView willyLoader;
        private readonly StartInvitation startInvitation;
        private readonly RefreshBattle refreshBattle;
        private readonly BattleNavigatorGateway battleNavigator;
        /// <summary>
        /// Collects the start, wait, battle and cancel subscriptions so Hide can end them all at
        /// once.
        /// </summary>
        private readonly Disposer subscriptions = new Disposer();
        /// <summary>
        /// Set the first time GetView runs, so the cancel handlers are attached once even though
        /// GetView is called many times.
        /// </summary>
        private bool viewReady;

        public CreatorInvitationPresenter(LazyInit<UnityInvitationPopUpView> lazyView,
            WaitForCurrentInvitationResult waitForResult, CancelInvitation cancelInvitation,
            ToastPresenter toastPresenter, Translator translator, LoaderView spinner, LoaderView willyLoader,
            StartInvitation startInvitation, FindActiveInvitation findActiveInvitation, RefreshBattle refreshBattle,
            BattleNavigatorGateway battleNavigator, Metrics metrics)
        {
            this.lazyView = lazyView;
            this.waitForResult = waitForResult;
            this.cancelInvitation = cancelInvitation;
            this.toastPresenter = toastPresenter;
            this.translator = translator;
            this.spinner = spinner;
            this.willyLoader = willyLoader;
            this.startInvitation = startInvitation;
            this.refreshBattle = refreshBattle;
            this.battleNavigator = battleNavigator;
        }

        public void Present(long guestId, InvitationReferral referral)
        {
            // The emitted value is used through Do, so WaitForAnswer runs only when it holds an
            // invitation; otherwise no popup appears.
            subscriptions.Add(startInvitation.Execute(guestId, referral)
                .ShowLoading(spinner)
                .Subscribe(invitation => invitation.Do(WaitForAnswer)));
        }

        public void Hide()
        {
            subscriptions.Dispose();
            // Checks Instantiated so that hiding before any popup was shown does not build the
            // view just to hide it.
            if (lazyView.Instantiated)
            {
                lazyView.Get().Hide();
            }
        }

        public Type GetViewType()
        {
            return typeof(UnityInvitationPopUpView);
        }

        private void WaitForAnswer(Invitation invitation)
        {
            GetView().Show(invitation);
            // An error while waiting still closes the popup, but shows no toast and opens no
            // battle.
            subscriptions.Add(waitForResult.Execute().Subscribe(OnAnswer, _ => GetView().Close()));
        }

        private void OnAnswer(Invitation invitation)
        {
            GetView().Close();
            // States other than accepted or rejected only close the popup.
            if (invitation.State == InvitationState.ACCEPTED)
            {
                // The battle is refreshed rather than taken from the invitation. When the refresh
                // returns no battle, the loader gets an empty result and no navigation happens.
                subscriptions.Add(refreshBattle.Execute(BattleMatchMode.FRIENDLY_TEAM_DUEL)
                    .ShowLoading(willyLoader, battle => battle.HasValue
                        ? battleNavigator.NavigateToBattle(battle.Value)
                        : Observable.ReturnUnit())
                    .Subscribe());
            }
            else if (invitation.State == InvitationState.REJECTED)
            {
                toastPresenter.Present(translator.Translate("TID_friendly_duel_rejected"));
            }
        }

        private void Cancel()
        {
            // The popup closes only after the cancel call emits, not when the player taps.
            subscriptions.Add(cancelInvitation.Execute().ShowLoading(spinner).Subscribe(_ => GetView().Close()));
        }

        private InvitationPopUpView GetView()
        {
            var view = lazyView.Get();
            if (!viewReady)
            {
                viewReady = true;
                view.OnInvitationCancel += Cancel;
                view.OnFocusLost += Cancel;
            }

            return view;
        }
    }
}
