/*
 * Contract with three yes/no checks for experiment tags assigned to the player.
 */
namespace Garvotor.Sylania.AnotherChance.Shared {
    public interface AnotherChanceABTestingGateway
    {
        bool HasOnlyOnceExperimentTag();
        bool HasControlExperimentTag();
        bool HasVideoExperimentTag();
    }
}
