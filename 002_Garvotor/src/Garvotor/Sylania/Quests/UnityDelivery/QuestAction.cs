/*
 * Two quest actions: COLLECT and GO.
 */
namespace Garvotor.Sylania.Quests.UnityDelivery
{
    public enum QuestAction
    {
        COLLECT,
        GO
    }
}
