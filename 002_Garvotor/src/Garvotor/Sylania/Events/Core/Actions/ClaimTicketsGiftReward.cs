/*
 * Claims a one-time tickets gift for the current player. Execute checks that tickets are enabled
 * and that the repository has no record for the player id. Only then does it call the events API,
 * add the returned currency amount to the inventory and save the player id, so later calls skip
 * the claim. Errors from that chain go to the error observer.
 */
using Garvotor.Sylania.Events.Core.Domain;
using Garvotor.Sylania.Events.Shared;
using Garvotor.Sylania.Loader.Presentation;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.Events.Core.Actions
{
    public class ClaimTicketsGiftReward
    {
        private readonly EventsApiGateway apiGateway;
        private readonly AddCurrencyGateway addCurrency;
        private readonly IObserver<System.Exception> errorPublisher;
        private readonly EventsFeatureCheckerGateway eventsFeatureChecker;
        private readonly LoaderView loader;
        private readonly EventsPlayerDetailsGateway playerDetails;
        private readonly ClaimTicketGiftRewardRepository repository;

        public ClaimTicketsGiftReward()
        {
        }
        
        public ClaimTicketsGiftReward(EventsApiGateway apiGateway, AddCurrencyGateway addCurrency,
            IObserver<System.Exception> errorPublisher, EventsFeatureCheckerGateway eventsFeatureChecker,
            LoaderView loader, EventsPlayerDetailsGateway playerDetails, ClaimTicketGiftRewardRepository repository)
        {
            this.apiGateway = apiGateway;
            this.addCurrency = addCurrency;
            this.errorPublisher = errorPublisher;
            this.eventsFeatureChecker = eventsFeatureChecker;
            this.loader = loader;
            this.playerDetails = playerDetails;
            this.repository = repository;
        }

        /// <summary>
        /// The feature and repository checks run when Execute is called, not when the returned
        /// stream is subscribed.
        /// </summary>
        public virtual UniRx.IObservable<Unit> Execute()
        {
            if (eventsFeatureChecker.IsTicketEnabled() && !HasTicketGift())
            {
                // Inventory is updated before the player is marked, so if adding currency throws,
                // the following Do is skipped and the id is not saved.
                return apiGateway.ClaimTicketsGiftReward()
                    .ShowLoading(loader)
                    .Do(UpdateInventory)
                    .Do(MarkUserWithTicket)
                    .PublishError(errorPublisher)
                    .AsUnitObservable();
            }
            // When no claim is needed, the stream emits a single unit and completes.
            return Observable.ReturnUnit();
        }

        private void MarkUserWithTicket(TicketGiftReward obj)
        {
            repository.Save(playerDetails.GetId());
        }

        private bool HasTicketGift()
        {
            return repository.Exists(playerDetails.GetId());
        }

        private void UpdateInventory(TicketGiftReward ticketGiftReward)
        {
            addCurrency.Execute (MapFrom (ticketGiftReward));
        }

        private static CurrencyAmount MapFrom(TicketGiftReward ticketGiftReward)
        {
            return new CurrencyAmount(ticketGiftReward.CurrencyType, ticketGiftReward.Quantity);
        }
    }
}
