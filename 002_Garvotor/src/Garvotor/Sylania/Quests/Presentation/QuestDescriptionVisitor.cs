/*
 * Builds the translated description text for a quest by double dispatch. A Quest's Accept calls
 * one of the Visit methods, which stores its result in Description for GetDescription to read.
 * Each Visit method looks up a translation id for the quest type, translates the category and
 * target names where needed, and fills the template by position. Lookups with no mapping fall back
 * to an empty string instead of failing.
 */
using Garvotor.Collections;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeReturns;

namespace Garvotor.Sylania.Quests.Presentation
{
    public class QuestDescriptionVisitor : QuestVisitor
    {
        private readonly Translator translator;

        private readonly Map<QuestType, string> descriptionTemplates;
        private readonly Map<Category, string> categories;
        private readonly Map<QuestTarget, string> targets;

        protected QuestDescriptionVisitor()
        {
            // MOQ
        }

        public QuestDescriptionVisitor(Translator translator)
        {
            this.translator = translator;
            descriptionTemplates = InitializeTemplates();
            categories = InitializeCategories();
            targets = InitializeModes();
        }

        /// <summary>
        /// Holds only the result of the most recent Visit call, and is null before any visit.
        /// </summary>
        private string Description { get; set; }

        public virtual string GetDescription()
        {
            return Description;
        }

        private static Map<Category, string> InitializeCategories()
        {
            return Map.ToMap(new System.Collections.Generic.Dictionary<Category, string>
            {
                {Category.History, "TID_trivia_cat_01"},
                {Category.Geography, "TID_trivia_cat_02"},
                {Category.Arts, "TID_trivia_cat_03"},
                {Category.Sports, "TID_trivia_cat_04"},
                {Category.Entertainment, "TID_trivia_cat_05"},
                {Category.Science, "TID_trivia_cat_06"}
            });
        }

        private static Map<QuestType, string> InitializeTemplates()
        {
            return Map.ToMap(new System.Collections.Generic.Dictionary<QuestType, string>
            {
                {QuestType.ShiftTurn, "TID_mission_task_1"},
                {QuestType.CorrectAnswer, "TID_mission_task_new_2"},
                {QuestType.Answer, "TID_mission_task_new_3"},
                {QuestType.CategoryCorrectAnswer, "TID_mission_task_new_4"},
                {QuestType.WinCharacter, "TID_mission_task_5"},
                {QuestType.WinCategoryCharacter, "TID_mission_task_6"},
                {QuestType.StreakSingleMode, "TID_mission_task_7"},
                {QuestType.LuckySpin, "TID_mission_task_new_17"}
            });
        }

        /// <summary>
        /// NO_TARGET and LUCKY_SPIN have no entry here, so their target text ends up as an empty
        /// string in the Visit methods.
        /// </summary>
        private static Map<QuestTarget, string> InitializeModes()
        {
            return Map.ToMap(new System.Collections.Generic.Dictionary<QuestTarget, string>
            {
                {QuestTarget.ALL, "TID_mission_any_mode"},
                {QuestTarget.CLASSIC_MODE, "TID_game_mode_classic"},
                {QuestTarget.STREAKS_MODE, "TID_triviathlon_subtitle" },
                {QuestTarget.BATTLE_MODE, "TID_tower_duel" }
            });
        }

        public virtual void VisitSimpleQuest(Quest quest)
        {
            // Positional arguments are the goal, then the target name. For example, a goal of 5 in
            // classic mode passes 5 and the translated TID_game_mode_classic text.
            var target = targets.Get(quest.Target).Select(tid => translator.Translate(tid)).OrElse(string.Empty);
            Description = translator.TranslateByPosition(GetDescriptionTemplate(quest), quest.Goal, target);
        }

        private string GetDescriptionTemplate(Quest quest)
        {
            return descriptionTemplates.Get(quest.Type).OrElse(string.Empty);
        }

        public virtual void VisitStreakQuest(StreakQuest quest)
        {
            // Streak templates receive the streak length first and the goal second, so the
            // template's placeholders must follow that order.
            Description = translator.TranslateByPosition(descriptionTemplates.Get(quest.Type).OrElse(string.Empty),
                quest.QuestionsQuantity, quest.Goal);
        }

        public virtual void VisitCategoryQuest(CategoryQuest quest)
        {
            // Looks up the category with the indexer rather than Get, unlike the target lookup
            // below. The template's positional arguments are the goal, the category name and the
            // target name, in that order.
            var category = translator.Translate(categories[quest.Category]);
            var target = targets.Get(quest.Target).Select(tid => translator.Translate(tid)).OrElse(string.Empty);
            Description = translator.TranslateByPosition(GetDescriptionTemplate(quest), quest.Goal, category, target);
        }
    }
}
