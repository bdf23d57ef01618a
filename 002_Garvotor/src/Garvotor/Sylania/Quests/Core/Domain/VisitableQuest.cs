/*
 * Lets a quest accept a QuestVisitor for double dispatch.
 */
namespace Garvotor.Sylania.Quests.Core.Domain
{
    public interface VisitableQuest
    {
        void Accept(QuestVisitor visitor);
    }
}
