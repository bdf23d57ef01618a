/*
 * Reads the current gold amount by returning whatever the gateway reports; the protected
 * constructor, usable only by subclasses, leaves the gateway null.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class GetGoldFromInventory
    {
        private readonly GetGoldGateway gateway;

        protected GetGoldFromInventory() { }

        internal GetGoldFromInventory(GetGoldGateway gateway)
        {
            this.gateway = gateway;
        }

        internal virtual int Execute()
        {
            return gateway.Execute();
        }
    }
}
