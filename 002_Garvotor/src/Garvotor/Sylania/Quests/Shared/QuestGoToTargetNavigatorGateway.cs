/*
 * Navigates to a QuestTarget.
 */
using Garvotor.Sylania.Quests.Presentation;

namespace Garvotor.Sylania.Quests.Shared
{
    public interface QuestGoToTargetNavigatorGateway
    {
        void Navigate(QuestTarget target);
    }
}
