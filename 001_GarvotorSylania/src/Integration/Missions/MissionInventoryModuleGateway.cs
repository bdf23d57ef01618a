using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Missions.Shared;

namespace Garvotor.Sylania.Integration.Missions
{
    /// <summary>
    /// The crowns a mission grants go into the player's inventory.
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
