/*
 * Opens a piggy bank by its product id through the gateway. It logs each purchase result with its
 * analytics and turns the result into true only for a SUCCESS status.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shop.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class OpenPiggyBank
    {
        private readonly PiggyBankOpenGateway piggyBankOpenGateway;
        private readonly IObserver<System.Exception> errorPublisher;
        private readonly PiggyBankLogger logger;

        protected OpenPiggyBank() { }

        internal OpenPiggyBank(PiggyBankOpenGateway piggyBankOpenGateway, IObserver<System.Exception> errorPublisher, PiggyBankLogger logger)
        {
            this.piggyBankOpenGateway = piggyBankOpenGateway;
            this.errorPublisher = errorPublisher;
            this.logger = logger;
        }

        internal virtual IObservable<bool> Execute(PiggyBankState piggyBank)
        {
                // The logging step comes before Select because the bool drops the analytics;
                // errors go through PublishError with the shared errorPublisher.
                return piggyBankOpenGateway
                    .OpenPiggyBank(piggyBank.GetProductId())
                    .Do(result => LogOpenEvent(piggyBank, result))
                    .Select(result => result.GetStatus() == BuyProductStatus.SUCCESS)
                    .PublishError(errorPublisher);
            
        }

        private void LogOpenEvent(PiggyBankState piggyBank, BuyProductResult result)
        {
            // Logged for failed statuses as well as successful ones.
            logger.LogPiggyOpenedEvent(piggyBank, result.GetAnalytics());
        }
    }
}
