using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Missions.Shared;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// Puts the crowns a mission task gives into the player's inventory.
    /// </summary>
    public class MissionInventoryModuleGateway : MissionInventoryGateway
    {
        private readonly AddCrowns addCrowns;

        public MissionInventoryModuleGateway(AddCrowns addCrowns)
        {
            this.addCrowns = addCrowns;
        }

        public void AddCrowns(int amount)
        {
            addCrowns.Execute(amount);
        }
    }
}
