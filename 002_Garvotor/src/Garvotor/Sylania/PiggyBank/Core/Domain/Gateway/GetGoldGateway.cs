/*
 * Returns the current gold amount as an integer.
 */
namespace Garvotor.Sylania.PiggyBank.Core.Domain.Gateway
{
    public interface GetGoldGateway
    {
        int Execute();
    }
}
