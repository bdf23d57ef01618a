/*
 * Drives the event lobby screen by answering the view's events with calls to the event use cases
 * and view updates. When the view opens, it fetches the current event, shows its metadata, builds
 * the challenge rows, logs a navigation metric and then plays the intro. When the view resumes,
 * the rows are refreshed in place instead. Starting a challenge either navigates into the game or
 * opens a shop that matches the event's price currency. Completing a challenge runs a strict
 * sequence of feedback animations. Every subscription goes into one shared Disposer, which is
 * disposed when the view is hidden; if no current event exists, the navigator exits.
 */
using System;
using Garvotor.Sylania.Events.Core.Actions;
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Utilities.Rx;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.Events.Presentation
{
    public class EventsLobbyPresenter
    {
        private readonly EventsLobbyView view;
        private readonly GetCurrentEvent getCurrentEvent;
        private readonly StartChallenge startChallenge;
        private readonly CompleteChallenge completeChallenge;
        private readonly EventsNavigatorGateway navigator;
        private readonly LoaderView loader;
        private readonly MetricsLogger metricsLogger;
        private readonly EventsFeatureCheckerGateway eventsFeatureChecker;
        private readonly GetCurrencyGateway getCurrency;
        private readonly Disposer subscriptions = Disposer.Create();

        public EventsLobbyPresenter(EventsLobbyView view, GetCurrentEvent getCurrentEvent,
            StartChallenge startChallenge, CompleteChallenge completeChallenge,
            EventsNavigatorGateway navigator, LoaderView loader,
            MetricsLogger metricsLogger, EventsFeatureCheckerGateway eventsFeatureChecker, GetCurrencyGateway getCurrency)
        {
            this.view = view;
            this.getCurrentEvent = getCurrentEvent;
            this.startChallenge = startChallenge;
            this.completeChallenge = completeChallenge;
            this.navigator = navigator;
            this.loader = loader;
            this.metricsLogger = metricsLogger;
            this.eventsFeatureChecker = eventsFeatureChecker;
            this.getCurrency = getCurrency;

            // The back button and the countdown end skip the presenter and call navigator.Exit
            // directly.
            view.OnViewOpened += ShowIntro;
            view.OnViewResumed += Resume;
            view.OnChallengeCompleted += OnChallengeCompleted;
            view.OnChallengeStart += OnChallengeStartClicked;
            view.OnViewHidden += Dispose;
            view.OnBackButtonClicked += navigator.Exit;
            view.OnCountdownEnd += navigator.Exit;
        }

        private void ShowIntro()
        {
            // The metric is sent only when an event is present. SelectMany ignores the value, so
            // the intro animation plays for every emission, whether or not an event is present.
            BuildCurrentEvent()
                .Do(maybeEvent => maybeEvent.Do(SendNavigationMetric))
                .SelectMany(_ => view.PlayIntroAnimation())
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void Resume()
        {
            ResumeCurrentEvent()
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void SendNavigationMetric(ActiveEvent activeEvent)
        {
            metricsLogger.LogNavigateToEventLobby(activeEvent.EventId, activeEvent.ShowdownId,
                activeEvent.HasBeenCompleted());
        }

        /// <summary>
        /// Builds the lobby from scratch, clearing and recreating the rows. ResumeCurrentEvent
        /// instead updates existing rows by challenge index, so it depends on the rows having been
        /// built first. Metadata is shown before the rows in both paths.
        /// </summary>
        private IObservable<Maybe<ActiveEvent>> BuildCurrentEvent()
        {
            return getCurrentEvent.Execute()
                .Do(currentEvent => currentEvent
                    .Do(ShowEventMetadata)
                    .Do(BuildChallengesList)
                    .DoWhenAbsent(navigator.Exit));
        }

        private IObservable<Maybe<ActiveEvent>> ResumeCurrentEvent()
        {
            return getCurrentEvent.Execute()
                .Do(currentEvent => currentEvent
                    .Do(ShowEventMetadata)
                    .Do(RefreshShowdown)
                    .DoWhenAbsent(navigator.Exit));
        }

        private void RefreshShowdown(ActiveEvent updatedEvent)
        {
            updatedEvent.Showdown.ForEach(challenge => { RefreshChallenge(challenge, updatedEvent); });
        }

        private void RefreshChallenge(ShowdownChallenge challenge, ActiveEvent updatedEvent)
        {
            CurrencyAmount priceToPlay = GetPriceToPlay(challenge, updatedEvent);
            view.RefreshChallenge(challenge.Index, priceToPlay.Amount, priceToPlay.Currency, challenge.Status);
        }

        private void BuildChallengesList(ActiveEvent updatedEvent)
        {
            view.ClearChallenges();
            // Every challenge in the showdown is passed on, but one only gets a row when it has a
            // Crowns reward.
            updatedEvent.Showdown.ForEach(challenge => { PrependTicTac5Challenge(challenge, updatedEvent); });
        }

        private void PrependTicTac5Challenge(ShowdownChallenge challenge, ActiveEvent updatedEvent)
        {
            // Only the first Crowns reward counts; a challenge with none is skipped at the Do
            // below.
            var rewardInCrowns = challenge.Rewards
                .FirstMaybe(reward => reward.Currency == Currency.Crowns);

            // This cast requires each challenge's GameTypeConfig to be a TicTac5Config; any other
            // type throws InvalidCastException before the row is added.
            TicTac5Config ticTacConfig = (TicTac5Config) challenge.GameTypeConfig;

            CurrencyAmount price = GetPriceToPlay(challenge, updatedEvent);

            rewardInCrowns.Do(reward =>
            {
                view.PrependTicTac5Challenge(challenge.Status, reward.Amount, ticTacConfig.TargetScore, price.Amount,
                    price.Currency);
            });
        }

        private CurrencyAmount GetPriceToPlay(ShowdownChallenge challenge, ActiveEvent updatedEvent)
        {
            // When pay-to-retry is off, the price is always zero Gold, whatever the attempt count.
            // When it is on, the event derives the price from how many attempts this challenge has
            // had.
            return eventsFeatureChecker.IsPayToRetryEnabled()
                ? updatedEvent.GetCurrencyAmountToPlay(challenge.Attempts)
                : new CurrencyAmount(Currency.Gold, 0);
        }

        private void ShowEventMetadata(ActiveEvent updatedEvent)
        {
            // Runs on build, on resume and again after the progress animation, so the countdown,
            // progress, completion flag and ticket balance are reset each time.
            view.StartCountdown(updatedEvent.GetRemainingSeconds());
            view.SetShowdownProgress(updatedEvent.GetCompletedChallenges(), updatedEvent.GetShowdownSize());
            view.SetCompletionStatus(updatedEvent.HasBeenCompleted());
            ShowUserTicketsIfRetryPriceIsInTickets(updatedEvent);
        }

        private void OnChallengeStartClicked()
        {
            // The loader covers the start request, and each receipt that is emitted is handled in
            // turn.
            startChallenge.Execute()
                .ShowLoading(loader)
                .Do(HandleStartResult)
                .Subscribe()
                .AddTo(subscriptions);
        }

        private void HandleStartResult(ChallengeEnterReceipt receipt)
        {
            if (receipt.IsSuccessful())
            {
                EnterChallenge(receipt);
            }
            else
            {
                // The two price checks are independent. A failed receipt whose price matches
                // neither shows nothing.
                if (receipt.GetActiveEvent().IsPriceToPlayByGold())
                {
                    view.OpenShop();
                }

                if (receipt.GetActiveEvent().IsPriceToPlayByTickets())
                    view.OpenTicketsShopPopUp(() =>
                        view.ShowTickets(getCurrency.Execute(Currency.Tickets)));
            }
        }

        private void EnterChallenge(ChallengeEnterReceipt receipt)
        {
            // Uses the same TicTac5Config cast as the row builder; only its target score is handed
            // to the game screen.
            TicTac5Config config = (TicTac5Config) receipt.GetCurrentGameConfig();
            view.NavigateToChallenge(config.TargetScore);
        }

        private void OnChallengeCompleted()
        {
            // Each step waits for the previous observable to emit before it runs. Rows are
            // refreshed first, then the completion is sent behind the loader, then the completed,
            // crowns, unlock and progress animations play in that order. The Where stops the chain
            // before the event rewards unless the updated event is now fully completed.
            ResumeCurrentEvent()
                .SelectMany(_ => completeChallenge.Execute().ShowLoading(loader))
                .SelectMany(updatedEvent => ShowCompleteFeedback(updatedEvent))
                .SelectMany(updatedEvent => ShowChallengeReward(updatedEvent))
                .SelectMany(updatedEvent => ShowUnlockFeedback(updatedEvent))
                .SelectMany(updatedEvent => UpdateShowdownProgress(updatedEvent))
                .Where(updatedEvent => updatedEvent.HasBeenCompleted())
                .SelectMany(updatedEvent => ShowEventRewards(updatedEvent))
                .Subscribe()
                .AddTo(subscriptions);
        }

        private IObservable<ActiveEvent> UpdateShowdownProgress(ActiveEvent updatedEvent)
        {
            return view.UpdateShowdownProgress(updatedEvent.GetCompletedChallenges(),
                    updatedEvent.GetShowdownSize())
                .Select(_ => updatedEvent)
                .Do(ShowEventMetadata);
        }

        private IObservable<ActiveEvent> ShowCompleteFeedback(ActiveEvent updatedEvent)
        {
            // Targets the challenge that was just finished, taken as the completed count minus
            // one. For example, with 3 completed the feedback goes to position 2.
            return view.ShowChallengeCompletedFeedback(updatedEvent.GetCompletedChallenges() - 1)
                .Select(_ => updatedEvent);
        }

        private IObservable<ActiveEvent> ShowUnlockFeedback(ActiveEvent updatedEvent)
        {
            // When there is no current challenge index, ReturnUnit emits at once, so the chain
            // continues with no unlock animation.
            return updatedEvent.GetCurrentChallengeIndex()
                .SelectOrElse(index => view.ShowUnlockFeedback(index), Observable.ReturnUnit)
                .Select(_ => updatedEvent);
        }

        private IObservable<ActiveEvent> ShowChallengeReward(ActiveEvent activeEvent)
        {
            // This yields nothing if there are no last-completed rewards or if none of them is in
            // Crowns, and the chain then passes straight through via ReturnUnit.
            var maybeReward = activeEvent.GetLastCompletedChallengeRewards().SelectMaybe(rewards
                => rewards.FirstMaybe(reward => reward.Currency == Currency.Crowns));
            return maybeReward
                .SelectOrElse(reward => view.ShowChallengeCrownsReward(reward.Amount),
                    Observable.ReturnUnit)
                .Select(_ => activeEvent);
        }

        private IObservable<Unit> ShowEventRewards(ActiveEvent activeEvent)
        {
            // Picks the event's first Gold reward; if there is none, ReturnUnit completes the
            // chain with no popup.
            var crownsReward = activeEvent.Rewards.FirstMaybe(reward => reward.Currency == Currency.Gold);
            return crownsReward.SelectOrElse(reward => view.ShowEventGoldReward(reward.Amount),
                Observable.ReturnUnit);
        }

        private void ShowUserTicketsIfRetryPriceIsInTickets(ActiveEvent updatedEvent)
        {
            if (updatedEvent.IsPriceToPlayByTickets())
                view.ShowTickets(getCurrency.Execute(Currency.Tickets));
        }

        private void Dispose()
        {
            subscriptions.Dispose();
        }
    }
}
