/*
 * Adds a given amount of gold through the gateway; the protected constructor, usable only by
 * subclasses, leaves the gateway null.
 */
using Garvotor.Sylania.PiggyBank.Core.Domain.Gateway;

namespace Garvotor.Sylania.PiggyBank.Core.Domain.Action
{
    internal class AddGoldToInventory
    {
        private readonly AddGoldGateway gateway;

        protected AddGoldToInventory() { }

        internal AddGoldToInventory(AddGoldGateway gateway)
        {
            this.gateway = gateway;
        }

        internal virtual void Execute(int amount)
        {
            gateway.Execute(amount);
        }
    }
}
