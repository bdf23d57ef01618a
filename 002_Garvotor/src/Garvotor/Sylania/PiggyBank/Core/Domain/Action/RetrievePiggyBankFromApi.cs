/*
 * Fetches the piggy bank state from the gateway as an observable and passes it through
 * PublishError with the injected errorPublisher, serving as the RetrievePiggyBank implementation.
 * The protected constructor leaves both fields null.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using Garvotor.Sylania.Shared.Core;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class RetrievePiggyBankFromApi : RetrievePiggyBank
    {
        private readonly PiggyBankGateway piggyBankGateway;
        private readonly IObserver<System.Exception> errorPublisher;

        protected RetrievePiggyBankFromApi() { }

        internal RetrievePiggyBankFromApi(PiggyBankGateway piggyBankGateway, IObserver<System.Exception> errorPublisher)
        {
            this.piggyBankGateway = piggyBankGateway;
            this.errorPublisher = errorPublisher;
        }

        public IObservable<PiggyBankState> Execute()
        {
            return piggyBankGateway.RetrieveState().PublishError(errorPublisher);
        }
    }
}
