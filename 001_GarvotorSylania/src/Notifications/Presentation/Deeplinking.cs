/*
 * Turns taps on push notifications into navigation. Execute subscribes once to tapped
 * notifications. Each tap first synchronizes the inventory, then chooses a destination from the
 * notification's reason and hands it to DeeplinkingNavigator. Game retrieval and resuming run
 * behind the loader view, and music starts as soon as the tap is handled, without waiting for the
 * sync.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response;
using Garvotor.Sylania.GamesScreen.Presentation;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.Shared.UnityDelivery;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Notifications.Presentation
{
    public class Deeplinking
    {
        private readonly PushNotifications pushNotifications;
        private readonly MusicPlayer musicPlayer;
        private readonly DeeplinkingNavigator navigator;

        private readonly Func<IObservable<Unit>> synchronizeInventory;
        private readonly Func<long, IObservable<GameInMyTurn>> resumeGame;
        private readonly Func<IObservable<List<GameSummary>>> retrieveGames;
        private readonly Func<long, Maybe<GameSummary>> retrieveGameSummary;
        
        private IDisposable disposable;

        protected Deeplinking()
        {
            
        }

        public Deeplinking(PushNotifications pushNotifications, RetrieveGameSummaries retrieveGameSummariesAction,
            ResumeGame resumeGameAction, RetrieveGameSummary retrieveGameSummaryAction, SynchronizeInventory synchronizeInventory, MusicPlayer musicPlayer, LoaderView loader, DeeplinkingNavigator navigator)
        {
            this.pushNotifications = pushNotifications;
            this.musicPlayer = musicPlayer;
            this.synchronizeInventory = synchronizeInventory.Execute;

            // Both remote calls are wrapped in Loader.ShowLoading with the loader view;
            // retrieveGameSummary is not, since it returns a Maybe directly.
            retrieveGames = () => Garvotor.Sylania.Loader.Presentation.Loader.ShowLoading(retrieveGameSummariesAction.Execute(), loader);
            // Errors from resuming reach the onError handler passed in DeeplinkToInvitationPopup
            // and DeeplinkToBoard.
            resumeGame = gameId => Garvotor.Sylania.Loader.Presentation.Loader.ShowLoading(resumeGameAction.ExecuteWithoutPublishError(gameId), loader);
            retrieveGameSummary = gameId => retrieveGameSummaryAction.Execute(gameId);
            
            this.navigator = navigator;
        }

        public virtual void Execute()
        {
            // The null check makes repeated calls subscribe only once; the first subscription also
            // receives taps replayed from before it.
            if (disposable == null)
                disposable = pushNotifications.TappedNotifications().Subscribe(DeepLink);
        }

        private void DeepLink(Notification notification)
        {
            // Routing runs for each emission of the inventory sync. A reason that matches none of
            // the four checks falls through with no navigation.
            synchronizeInventory().Subscribe(_ =>
            {
                var reason = notification.Reason;
                var gameId = notification.GameId;
                
                if (NewGameReceived(reason))
                {
                    DeeplinkToInvitationPopup(gameId);
                }
                else if (NewTurnReceived(reason))
                {
                    DeeplinkToBoard(gameId);
                }
                else if (EndGameReceived(reason))
                {
                    DeeplinkToEndOfGame(gameId);
                }
                else if (FriendlyTeamDuelInvitationReceived(reason))
                {
                    DeepLinkToHome();
                }
            });

            // This runs right away on the tap, before the sync has emitted.
            musicPlayer.PlayInGameMusic();
        }

        private bool NewGameReceived(NotificationReason reason)
        {
            return reason.Equals(NotificationReason.NewGame);
        }

        private bool NewTurnReceived(NotificationReason reason)
        {
            // A game that is nearly expired opens the board just as a new turn does.
            return reason.Equals(NotificationReason.YourTurn)
                   || reason.Equals(NotificationReason.GameNearlyExpired);
        }

        private bool EndGameReceived(NotificationReason reason)
        {
            return reason.Equals(NotificationReason.YouWin) ||
                reason.Equals(NotificationReason.YouLost) ||
                reason.Equals(NotificationReason.GameExpired) ||
                reason.Equals(NotificationReason.OpponentRejected) ||
                reason.Equals(NotificationReason.OpponentResigned);
        }
        
        private bool FriendlyTeamDuelInvitationReceived(NotificationReason reason)
        {
            return reason.Equals(NotificationReason.FriendlyTeamDuelInvitation);
        }

        private void DeeplinkToInvitationPopup(long gameId)
        {
            // A NotInMyTurnException is swallowed so that no navigation happens; any other error
            // is rethrown.
            resumeGame(gameId).Subscribe(_ => { navigator.OnInvitationDeeplink(gameId); }, AvoidNotInMyTurnException);
        }

        private void DeeplinkToBoard(long gameId)
        {
            resumeGame(gameId).Subscribe(gameInMyTurn =>
            {
                // A playable game opens the board with its state and step; with too few lives, the
                // games screen opens with the out-of-lives popup, referred as TakeTurn.
                gameInMyTurn.IfPlayable(navigator.OnPlayableGameDeeplink)
                    .IfNotEnoughLives(() => { navigator.OnOutOfLives(OutOfLivesReferral.TakeTurn); });
            }, AvoidNotInMyTurnException);
        }
        
        private void AvoidNotInMyTurnException(Exception error)
        {
            if (error is NotInMyTurnException)
                return;

            throw error;
        }
        
        private void DeeplinkToEndOfGame(long gameId)
        {
            // The game list is retrieved first and its result ignored; the summary is then looked
            // up by id, and a Nothing summary means no navigation.
            retrieveGames().Subscribe(_ =>
            {
                retrieveGameSummary(gameId).Do(navigator.OnFinishedGameDeeplink);
            });
        }
        
        private void DeepLinkToHome()
        {
            // The notification's game id is not used; this only goes to the home screen.
            navigator.OnFriendlyTeamDuelInvitation();
        }
    }
}
