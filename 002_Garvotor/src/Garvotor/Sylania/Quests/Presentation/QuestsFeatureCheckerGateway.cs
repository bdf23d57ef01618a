/*
 * Answers whether quests are shown and whether they give tickets.
 */
namespace Garvotor.Sylania.Quests.Presentation
{
    public interface QuestsFeatureCheckerGateway
    {
        bool ShouldShowQuests();
        bool QuestsGiveTickets();
    }
}
