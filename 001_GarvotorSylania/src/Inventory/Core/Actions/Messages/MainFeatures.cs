/*
 * Names the two main features, missions and streaks mode.
 */
namespace Garvotor.Sylania.Inventory.Core.Actions.Messages
{
    public enum MainFeatures
{
   Missions,
   StreaksMode
}
}
