/*
 * Adds the given amount of crowns to the inventory.
 */
namespace Garvotor.Sylania.Missions.Shared
{
    public interface MissionInventoryGateway
    {
        void AddCrowns(int amount);
    }
}
