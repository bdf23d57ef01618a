/*
 * Visitor over three quest shapes, with one method per shape; VisitableQuest.Accept takes this
 * visitor.
 */
namespace Garvotor.Sylania.Quests.Core.Domain
{
    public interface QuestVisitor
    {
        void VisitSimpleQuest(Quest quest);
        void VisitCategoryQuest(CategoryQuest categoryQuest);
        void VisitStreakQuest(StreakQuest streakQuest);
    }
}
