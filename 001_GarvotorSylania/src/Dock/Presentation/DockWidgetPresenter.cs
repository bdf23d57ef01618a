/*
 * Drives the dock widget. It sets which buttons are visible from feature flags, keeps the games,
 * teams and shop badges current, routes taps to the navigator, asks for confirmation on back, and
 * shows friendly team duel invitations. The constructor sets up hooks that last for the
 * presenter's whole life and are never disposed. Present adds per-showing subscriptions to one
 * disposer, which Hide disposes. Pushed duel notifications go through invitationsSubject to
 * CheckForNewInvitations, which either shows the guest invitation or cancels one the player
 * created. currentLocation remembers the last shown tab.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.GamesScreen.Presentation.Services;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.Invitations.Presentation;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Modals;
using Garvotor.Utilities.Rx;
using Garvotor.Sylania.Social.Core;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Dock.Presentation {
    public partial class DockWidgetPresenter : Hideable
    {
        /// <summary>
        /// Starts with an empty handler, so raising the event never needs a null check.
        /// </summary>
        public event Action<List<GameSummary>> OnGamesUpdatedFromNotification = _ => { };

        /// <summary>
        /// Holds only the subscriptions made while presented; Hide disposes them all.
        /// </summary>
        private readonly Disposer subscriptions = Disposer.Create();

        /// <summary>
        /// Connects the lifelong push listener to the invitation check, which is subscribed only
        /// while presented.
        /// </summary>
        private readonly ISubject<Unit> invitationsSubject = new Subject<Unit>();

        private readonly Func<IObservable<List<GameSummary>>> retrieveGames;
        private readonly PlayerDetails playerDetails;
        private readonly DockWidget widget;
        private readonly DockWidgetNavigator navigator;
        private readonly GamesBadgeService gamesBadgeService;
        private readonly IObservable<Notification> pushNotifications;
        private readonly ModalWidget generalPopUpWidget;
        private readonly Translation.Translator translator;
        private readonly Func<bool> isShowTeamsEnabled;
        private readonly Func<bool> isRankingEnabled;
        private readonly Func<bool> isFriendlyTeamDuelEnabled;
        private readonly Metrics metrics;
        private readonly FindActiveInvitation findActiveInvitation;
        private readonly CancelInvitation cancelInvitation;
        private readonly GuestInvitationPresenter guestInvitationPresenter;
        /// <summary>
        /// Starts as Nothing, so the first Present passes no previous location and the first Select
        /// is never treated as a repeat.
        /// </summary>
        private Maybe<DockLocation> currentLocation = Maybe<DockLocation>.Nothing;
        private readonly ISocialModule socialModule;
        
        /// <summary>
        /// Becomes true once any positive shop badge value arrives and is cleared only when Shop is
        /// presented. For example, the values 2 and then 0 leave it true. It only feeds the metrics
        /// call in Present.
        /// </summary>
        private bool shopHasBadge;
        
        /// <summary>
        /// Set by Select for tabs other than Shop so that the Hide which follows keeps the guest
        /// invitation on screen; CheckForNewInvitations resets it.
        /// </summary>
        private bool keepInvitationVisible;

        protected DockWidgetPresenter()
        {
        }

        public DockWidgetPresenter(PlayerDetails playerDetails,
            RetrieveGameSummaries retrieveGameSummariesAction, DockWidget widget, DockWidgetNavigator navigator,
            GamesBadgeService gamesBadgeService, IObservable<Notification> pushNotifications,
            ModalWidget generalPopUpWidget, Translation.Translator translator, FeatureChecker featureChecker, Metrics metrics,
            FindActiveInvitation findActiveInvitation, CancelInvitation cancelInvitation, GuestInvitationPresenter guestInvitationPresenter,
            DockBadgeCounter shopDockBadgeCounter,
            ISocialModule socialModule
            )
        {
            retrieveGames = retrieveGameSummariesAction.Execute;
            this.playerDetails = playerDetails;
            this.widget = widget;
            this.navigator = navigator;
            this.gamesBadgeService = gamesBadgeService;
            this.pushNotifications = pushNotifications;
            this.generalPopUpWidget = generalPopUpWidget;
            this.translator = translator;
            this.metrics = metrics;
            this.findActiveInvitation = findActiveInvitation;
            this.cancelInvitation = cancelInvitation;
            this.guestInvitationPresenter = guestInvitationPresenter;
            this.socialModule = socialModule;
            
            isShowTeamsEnabled = featureChecker.IsShowTeamsEnabled;
            isRankingEnabled = featureChecker.IsRankingEnabled;
            isFriendlyTeamDuelEnabled = featureChecker.IsFriendlyTeamDuelEnabled;

            // Not added to subscriptions, so it keeps updating the shop badge after Hide.
            shopDockBadgeCounter.OnChange().Do(UpdateShopBadge).Subscribe();
            gamesBadgeService.OnBadgeUpdate += UpdateGamesBadge;
            widget.OnNavigate += Select;
            widget.OnBackAction += OnBack;
            // Runs after the subscription above, so a value delivered during Subscribe still sets
            // the widget badge but does not count toward shopHasBadge.
            shopHasBadge = false;

            // Read once at construction; if the flag is off now, pushed invitations are never
            // observed, even if it turns on later.
            if (isFriendlyTeamDuelEnabled())
            {
                ObservePushedInvitationsInBackground();
            }
        }

        public virtual void Present(DockLocation location)
        {
            ToggleTeamsButton();
            ToggleRankingButton();
            ToggleVisibleButtons();

            UpdateGamesBadge();
            UpdateGamesOnNotifications();

            // Computed before the flag is cleared below. If a badge of 1 arrived earlier,
            // Present(Shop) reports true; a second Present(Shop) with no new badge reports false.
            bool badgeShop = IsShop(location) && shopHasBadge;

            metrics.ShowNavigationTab(location, badgeShop);
            // Gets the previous location, because currentLocation is updated only on the next
            // line.
            widget.Show(location, currentLocation);

            currentLocation = location.ToMaybe();

            // Comes after currentLocation is set, because CheckForNewInvitations reads
            // currentLocation.Value.
            if (isFriendlyTeamDuelEnabled())
            {
                CheckForNewInvitations();
                ShowInvitationOnNotification();
            }

            // Feature flags are read again on every Present, unlike the invitation listener set up
            // in the constructor.
            if (isShowTeamsEnabled())
            {
                ObserveTeams();
            }

            if (IsShop(location))
            {
                shopHasBadge = false;
            }
        }

        private void ObserveTeams()
        {
            IDisposable subscription = socialModule.ObserveUnreadNotificationsCount().Subscribe(UpdateTeamsBadge);

            subscriptions.Add(subscription);
            
            // Paired with DisablePopup in Hide.
            socialModule.EnablePopup();
        }
        
        public virtual void Hide()
        {
            // Stops notification reloads, teams badge updates and invitation checks while the dock
            // is hidden.
            subscriptions.Dispose();
            widget.Hide();
            
            socialModule.DisablePopup();
            
            if (!keepInvitationVisible)
            {
                ClearInvitationNotification();
            }
        }

        public virtual void Select(DockLocation location)
        {

            // Tapping the current tab again does nothing; with no current location the test gives
            // false and navigation goes ahead.
            if(currentLocation.Select(current => current == location).OrElse(false))
            {
                return;
            }

            if (!IsShop(location))
            {
                keepInvitationVisible = true;
            }

            navigator.OnSelect(location);

            // Shop is shown inside the dock, so besides calling the shop navigator, the dock
            // presents itself again with Shop selected.
            if (IsShop(location))
            {
                Present(location);
            }
        }

        private void ToggleTeamsButton()
        {
            widget.ToggleButtonVisible(DockLocation.Teams, isShowTeamsEnabled());
           
        }

        private void ToggleRankingButton()
        {
            widget.ToggleButtonVisible(DockLocation.Ranking, isRankingEnabled());
        }

        private void ToggleVisibleButtons()
        {
            widget.ToggleButtonVisible(DockLocation.Shop, true);
            widget.ToggleButtonVisible(DockLocation.Home, true);
            widget.ToggleButtonVisible(DockLocation.Games, true);
        }

        public virtual void UpdateGamesBadge()
        {
            // The second argument is the opposite of HasNewGames.
            widget.SetGamesBadge(gamesBadgeService.GetGamesInMyTurn(), !gamesBadgeService.HasNewGames());
        }

        private void UpdateTeamsBadge(int count)
        {
            widget.SetTeamsBadge(count);
        }

        private void UpdateShopBadge(int badgeValue)
        {
            // Logical OR makes the flag sticky: a later 0 never clears it.
            shopHasBadge = shopHasBadge || badgeValue > 0;
            widget.SetShopBadge(badgeValue);
        }

        private void UpdateGamesOnNotifications()
        {
            // Every push that is not a friendly team duel reloads all game summaries. Because
            // SelectMany is used, overlapping reloads each raise the event.
            var subscription = pushNotifications
                .Where(notification => !notification.IsFriendlyTeamDuel())
                .SelectMany(_ => retrieveGames())
                .Subscribe(OnGamesUpdatedFromNotification);

            subscriptions.Add(subscription);
        }

        private void ShowInvitationOnNotification()
        {
            var subscription = invitationsSubject
                .Do(_ =>
                {
                   CheckForNewInvitations();
                })
                .Subscribe();

            subscriptions.Add(subscription);
        }

        /// <summary>
        /// A pushed friendly team duel asks for an invitation lookup; kept for the presenter's whole
        /// life, the lookup itself runs only while presented.
        /// </summary>
        private void ObservePushedInvitationsInBackground()
        {
            // This subscription is never stored or disposed. While the dock is hidden, pushes
            // still reach the subject, but nothing acts on them until the next Present subscribes
            // again.
            pushNotifications
                .Where(notification => notification.IsFriendlyTeamDuel())
                .Subscribe(_ => invitationsSubject.OnNext(Unit.Default));
        }

        private void OnBack()
        {
            string title = translator.TranslateByPosition("TID_exit");
            string message = translator.TranslateByPosition("TID_confirm_exit_app");
            string acceptTexbutton = translator.TranslateByPosition("TID_accept");
            string cancelTextButton = translator.TranslateByPosition("TID_cancel");
            // Accepting sends the app to the background; cancelling does nothing.
            generalPopUpWidget.ShowConfirmation(title, message, acceptTexbutton, cancelTextButton, Minimize, () => { });
        }

        private void CheckForNewInvitations()
        {
            // No invitation lookups run while the Shop tab is current.
            if(IsShop(currentLocation.Value))
            {
                return;
            }

            keepInvitationVisible = false;

            // If there is no active invitation, the guest invitation view is hidden.
            var subscription = findActiveInvitation.Execute(false)
                .Subscribe(maybe => maybe
                    .Do(HandleCurrentInvitation)
                    .DoWhenAbsent(ClearInvitationNotification));

            subscriptions.Add(subscription);
        }

        private void HandleCurrentInvitation(Invitation invitation)
        {
            // A player who did not create the invitation sees it. The creator, or a player with no
            // id, cancels it instead. For example, with creator 7, player 9 sees it and player 7
            // cancels it.
            if (PlayerIsGuest(invitation))
            {
                guestInvitationPresenter.Present(invitation);
            }
            else
            {
                cancelInvitation.Execute().Subscribe();
            }
        }

        private void ClearInvitationNotification()
        {
            guestInvitationPresenter.Hide();
        }

        private bool PlayerIsGuest(Invitation invitation)
        {
            return playerDetails.GetId().SelectOrElse(id => invitation.GetCreatorId() != id, () => false);
        }

        private static bool IsShop(DockLocation location)
        {
            return location == DockLocation.Shop;
        }

        private static void Minimize()
        {
            // Uses Unity's Android Java bridge to get the current activity and call
            // moveTaskToBack(true). This backgrounds the app instead of closing it, and only works
            // on Android.
            AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            
            AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            
            obj_Activity.Call<bool>("moveTaskToBack" , true);
         }
        
        public Type GetViewType()
        {
            return typeof(DockWidget);
        }
    }
}
