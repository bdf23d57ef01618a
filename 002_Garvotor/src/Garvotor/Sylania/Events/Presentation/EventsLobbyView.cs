/*
 * View contract for the events lobby. It raises events for back, hide, open, resume, challenge
 * start, challenge completion and countdown end. Members that return IObservable<Unit> let a
 * caller wait for a step to end before starting the next one; the void members give nothing to
 * wait on.
 */
using System;
using Garvotor.Sylania.Events.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Events.Presentation
{
    public interface EventsLobbyView
    {
        event Action OnBackButtonClicked;
        event Action OnViewHidden;
        event Action OnViewOpened;
        event Action OnViewResumed;
        event Action OnChallengeStart;
        event Action OnChallengeCompleted;
        event Action OnCountdownEnd;

        /// <summary>
        /// Takes the target score, the same int that EventsNavigatorGateway.NavigateToTicTac5
        /// takes.
        /// </summary>
        void NavigateToChallenge(int targetScore);
        void OpenShop();
        /// <summary>
        /// Takes a purchase-success callback, the same Action shape that
        /// EventsNavigatorGateway.OpenTicketShop and TicketShopPopupBundle carry.
        /// </summary>
        void OpenTicketsShopPopUp(Action onPurchaseSuccess);
        IObservable<Unit> ShowChallengeCrownsReward(int crownsAmount);
        IObservable<Unit> ShowEventGoldReward(int goldAmount);
        IObservable<Unit> ShowChallengeCompletedFeedback(int completedChallengeIndex);
        IObservable<Unit> ShowUnlockFeedback(int unlockedChallengeIndex);
        void StartCountdown(int value);
        void ClearChallenges();
        /// <summary>
        /// Takes a challenge's status, crown reward, target score and cost, given as an amount and
        /// a Currency.
        /// </summary>
        void PrependTicTac5Challenge(ChallengeStatus status, int crownReward, int targetScore, int currencyAmount, Currency currency);
        void SetShowdownProgress(int challengeIndex, int showdownSize);
        /// <summary>
        /// Unlike SetShowdownProgress, this returns an observable that a caller can wait on.
        /// </summary>
        IObservable<Unit> UpdateShowdownProgress(int updatedIndex, int showdownSize);
        void SetCompletionStatus(bool hasBeenCompleted);
        IObservable<Unit> PlayIntroAnimation();
        void RefreshChallenge(int challengeIndex, int currencyAmount, Currency currency, ChallengeStatus challengeStatus);
        void ShowTickets(int tickets);
    }
}
