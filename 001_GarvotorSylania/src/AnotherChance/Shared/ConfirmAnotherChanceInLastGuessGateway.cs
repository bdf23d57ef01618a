/*
 * Contract for a single parameterless action run through Execute.
 */
namespace Garvotor.Sylania.AnotherChance.Shared {
    public interface ConfirmAnotherChanceInLastGuessGateway
    {
        void Execute();
    }

}
