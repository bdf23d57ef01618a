/*
 * Asks the gateway for the price string of the given package name and returns the gateway's
 * observable unchanged, adding no error handling.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;
using UniRx;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class RetrievePiggyBankPrice
    {
        private readonly PiggyBankRetrievePriceGateway gateway;

        protected RetrievePiggyBankPrice() { }

        internal RetrievePiggyBankPrice(PiggyBankRetrievePriceGateway gateway)
        {
            this.gateway = gateway;
        }

        internal virtual IObservable<string> Execute(string packageName)
        {
            return gateway.RetrievePrice(packageName);
        }
    }
}
