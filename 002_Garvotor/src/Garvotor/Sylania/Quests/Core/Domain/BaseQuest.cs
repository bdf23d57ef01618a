/*
 * Domain model for quests. CurrentQuests holds the quest list plus an optional remaining-seconds
 * count and an isNew flag. Each Quest tracks progress toward a goal along with its reward items,
 * and CategoryQuest and StreakQuest each add one extra parameter. Visitors tell the kinds apart
 * through Accept, which calls the visit method that matches the runtime type.
 */
using Garvotor.Sylania.Quests.Presentation;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.Quests.Core.Domain
{
    public class CurrentQuests
    {
        public readonly List<Quest>  quests;
        public readonly bool         isNew;
        public readonly Maybe<long> RemainingSeconds;

        /// <summary>
        /// Leaves the readonly fields at their defaults, so quests is null.
        /// </summary>
        protected CurrentQuests() { }

        public CurrentQuests(IEnumerable<Quest> quests, Maybe<long> remainingSeconds, bool isNew = false)
        {
            RemainingSeconds = remainingSeconds;
            // Copies the input into a new list, so later changes to the passed sequence do not
            // affect it.
            this.quests = quests.ToList();
            this.isNew = isNew;
        }

        public bool AnyCompleted()
        {
            return quests.Any(it => it.IsCompleted());
        }
    }

    public class Quest : VisitableQuest
    {
        public readonly long Id;
        public readonly int Progress;
        public readonly int Goal;
        public readonly Reward Reward;
        public readonly QuestType Type;
        public readonly QuestTarget Target;

        protected Quest() { }

        public Quest(long id, int progress, int goal, List<RewardItem> reward, QuestType type, QuestTarget target)
        {
            // Progress is capped at the goal. For example, progress 7 with goal 5 stores 5, which
            // IsCompleted then reports as done.
            Progress = progress < goal ? progress : goal;
            Goal = goal;
            Reward = new Reward(reward);
            Type = type;
            Target = target;
            Id = id;
            // Base quests have no extra parameter; the subclasses overwrite this with their own
            // value.
            SpecialParameter = string.Empty;
        }

        public string SpecialParameter
        {
            get;
            protected set;
        }

        public virtual bool IsCompleted()
        {
            return Progress == Goal;
        }

        public virtual void Accept(QuestVisitor visitor)
        {
            visitor.VisitSimpleQuest(this);
        }
    }

    public class Reward
    {

        private readonly List<RewardItem> items;

        public Reward(List<RewardItem> items)
        {
            this.items = items;
        }

        public int GetAmount(RewardType rewardType)
        {
            // Only the first item of the requested type counts: with two items of that type
            // holding 10 and 5, the result is 10. A type with no items returns 0.
            return items
                .Where(it => it.type == rewardType)
                .FirstMaybe()
                .Select(it => it.amount)
                .OrElse(0);
        }

    }

    public class CategoryQuest : Quest
    {

        public Category Category
        {
            get;
        }

        public CategoryQuest(long id, int progress, int goal, List<RewardItem> reward, QuestType type,
            Category category, QuestTarget target)
            : base(id, progress, goal, reward, type, target)
        {
            Category = category;
            SpecialParameter = Category.ToString();
        }

        public override void Accept(QuestVisitor visitor)
        {
            visitor.VisitCategoryQuest(this);
        }

    }

    public class StreakQuest : Quest
    {
        public int QuestionsQuantity
        {
            get;
        }

        public StreakQuest(long id, int progress, int goal, List<RewardItem> reward, QuestType type,
            int questionsQuantity, QuestTarget target)
            : base(id, progress, goal, reward, type, target)
        {
            QuestionsQuantity = questionsQuantity;
            // The streak length is exposed both as a number and, in SpecialParameter, as its
            // string; for example, 3 gives "3".
            SpecialParameter = questionsQuantity.ToString();
        }

        public override void Accept(QuestVisitor visitor)
        {
            visitor.VisitStreakQuest(this);
        }
    }
}
