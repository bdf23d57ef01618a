/*
 * Lets the piggy bank code leave its module through a navigation call.
 */
namespace Garvotor.Sylania.PiggyBank.Shared
{
    public interface PiggyBankNavigatorGateway
    {
        void ExitModule();
    }
}
