/*
 * Adds a given amount of gold to the inventory.
 */
namespace Garvotor.Sylania.PiggyBank.Core.Domain.Gateway
{
    public interface AddGoldGateway
    {
        void Execute(int amount);
    }
}
