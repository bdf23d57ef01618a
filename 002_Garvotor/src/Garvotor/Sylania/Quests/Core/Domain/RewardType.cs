/*
 * Two reward kinds: Crown and Ticket.
 */
namespace Garvotor.Sylania.Quests.Core.Domain
{
    public enum RewardType
    {
        Crown,
        Ticket
    }
}
