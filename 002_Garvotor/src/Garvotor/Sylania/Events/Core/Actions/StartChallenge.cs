/*
 * Starts the current event's challenge and emits a receipt saying whether entry succeeded and what
 * it cost. The event is read from the repository, so one must already be cached. With pay-to-retry
 * off, entry succeeds at a zero price in the event's currency. With it on, the price for the
 * current attempt is charged, and only a paid or free attempt leads to the server call. The event
 * that call returns is stored before the success receipt is built. Each successful entry logs
 * start-challenge metrics.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Shared.Core;
using UniRx;
using Observable = UniRx.Observable;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class StartChallenge
    {
        private readonly EventsApiGateway apiGateway;
        private readonly EventRepository repository;
        private readonly IObserver<System.Exception> errorPublisher;
        private readonly EventsFeatureCheckerGateway eventsFeatureChecker;
        private readonly PayToPlayChallenge payToPlayChallenge;
        private readonly MetricsLogger metricsLogger;

        public StartChallenge(EventsApiGateway apiGateway, EventRepository repository, IObserver<System.Exception> errorPublisher,
            EventsFeatureCheckerGateway eventsFeatureChecker, PayToPlayChallenge payToPlayChallenge, MetricsLogger metricsLogger)
        {
            this.apiGateway = apiGateway;
            this.repository = repository;
            this.errorPublisher = errorPublisher;
            this.eventsFeatureChecker = eventsFeatureChecker;
            this.payToPlayChallenge = payToPlayChallenge;
            this.metricsLogger = metricsLogger;
        }

        public IObservable<ChallengeEnterReceipt> Execute()
        {
            // Value assumes the repository holds an event.
            ActiveEvent currentEvent = repository.Get().Value;

            return eventsFeatureChecker.IsPayToRetryEnabled()
                ? TryToMakePayment(currentEvent)
                : Success(currentEvent, new CurrencyAmount(currentEvent.GetCurrencyPriceToPlay(), 0));
        }

        private IObservable<ChallengeEnterReceipt> TryToMakePayment(ActiveEvent currentEvent)
        {
            CurrencyAmount priceToPlay = currentEvent.GetPriceToPlayCurrentChallenge();

            // A zero price skips both payment gateways, so a free attempt never checks the balance
            // or logs a shortage metric.
            bool gotPaid = priceToPlay.Amount == 0 || payToPlayChallenge.Execute(priceToPlay);

            if (gotPaid)
            {
                // The event emitted by the server call is stored before Success runs. The receipt,
                // however, still carries the event read from the repository earlier.
                return Observable.Do(apiGateway.StartChallenge(currentEvent.EventId), repository.Set)
                    .SelectMany(_ => Success(currentEvent, priceToPlay))
                    .PublishError(errorPublisher);
            }

            return Observable.Return(ChallengeEnterReceipt.Fail(currentEvent));
        }

        private IObservable<ChallengeEnterReceipt> Success(ActiveEvent currentEvent, CurrencyAmount currencyAmount)
        {
            return Observable.Return(ChallengeEnterReceipt.Success(currentEvent, currencyAmount))
                .Do(SendStartChallengeMetrics);
        }

        private void SendStartChallengeMetrics(ChallengeEnterReceipt enterReceipt)
        {
            ActiveEvent activeEvent = enterReceipt.GetActiveEvent();

            metricsLogger.LogStartChallenge(
                activeEvent.EventId,
                activeEvent.ShowdownId,
                activeEvent.GetCurrentMechanicType().Value,
                activeEvent.GetCurrentChallengeIndex().Value,
                enterReceipt.GetCurrency(),
                enterReceipt.GetPrice(),
                GetTargetScore(activeEvent)
            );
        }

        private static int GetTargetScore(ActiveEvent activeEvent)
        {
            // The cast assumes the current challenge exists and is configured as TicTac5Config.
            return ((TicTac5Config) activeEvent.GetCurrentMechanicConfig().Value).TargetScore;
        }
    }
}
