/*
 * Builds the translated description shown for one mission task. The task's Accept call picks a
 * Visit method, and each one sets Description from a translation key plus the goal and any extra
 * arguments. Keys come from a table indexed by task type, with a suffix added when the task has an
 * opponent filter, and category tasks also translate the category name and pass it along. The
 * constructor fills both lookup tables, so Description can be read as soon as Accept returns.
 */
using System.Collections.Generic;
using Garvotor.Collections;
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class TaskDescriptionVisitor : TaskVisitor
    {
        private readonly int goal;
        private readonly Translator translator;
        private readonly Map<TaskType, string> descriptionTemplates;
        public string Description { get; private set; }

        /// <summary>
        /// Maps each trivia category to the translation key for its name. VisitCategoryTask indexes
        /// it directly, so a category missing here throws KeyNotFoundException.
        /// </summary>
        private Dictionary<Category, string> categories;

        public TaskDescriptionVisitor(int goal, Translator translator)
        {
            this.goal = goal;
            this.translator = translator;
            descriptionTemplates = Map.Empty<TaskType, string>();
            InitializeTemplates();
            InitializeCategories();
        }
        
        private void InitializeCategories()
        {
            categories = new Dictionary<Category, string>
            {
                {Category.History, "TID_trivia_cat_01"},
                {Category.Geography, "TID_trivia_cat_02"},
                {Category.Arts, "TID_trivia_cat_03"},
                {Category.Sports, "TID_trivia_cat_04"},
                {Category.Entertainment, "TID_trivia_cat_05"},
                {Category.Science, "TID_trivia_cat_06"}
            };
        }

        private void InitializeTemplates()
        {
            descriptionTemplates[TaskType.ShiftTurn] = "TID_mission_task_1";
            descriptionTemplates[TaskType.CorrectAnswer] = "TID_mission_task_2";
            descriptionTemplates[TaskType.Answer] = "TID_mission_task_3";
            descriptionTemplates[TaskType.CategoryCorrectAnswer] = "TID_mission_task_4";
            descriptionTemplates[TaskType.WinCharacter] = "TID_mission_task_5";
            descriptionTemplates[TaskType.WinCategoryCharacter] = "TID_mission_task_6";
            descriptionTemplates[TaskType.StreakSingleMode] = "TID_mission_task_7";
        }

        public void VisitSimpleTask(MissionTask task)
        {
            Description = translator.TranslateByPosition(GetDescriptionTemplate(task), goal);
        }

        /// <summary>
        /// With a filter and a known key, the result is the key plus a suffix; with no filter it is
        /// the plain key; with no key for the type it is the empty string, even when there is a
        /// filter. For example, CorrectAnswer with the RANDOM filter gives
        /// "TID_mission_task_2_random".
        /// </summary>
        private string GetDescriptionTemplate(MissionTask task)
        {
            var tid = descriptionTemplates.Get(task.Type);
            return task.Filter
                .SelectMany(filter => tid.Select(template => AddSuffix(filter, template)))
                .OrElse(tid.OrElse(string.Empty));
        }

        private string AddSuffix(OpponentTypeFilter filter, string template)
        {
            return template + CalculateSuffix(filter);
        }

        private static string CalculateSuffix(OpponentTypeFilter filter)
        {
            // Every filter value other than RANDOM gets the "_suggestedPlayers" suffix.
            return filter == OpponentTypeFilter.RANDOM ? "_random" : "_suggestedPlayers";
        }

        public void VisitStreakTask(StreakTask task)
        {
            // Streak tasks take no filter suffix, and they pass the question count before the goal
            // as positional arguments.
            Description = translator.TranslateByPosition(descriptionTemplates.Get(task.Type).OrElse(string.Empty),
                task.QuestionsQuantity, goal);
        }

        public void VisitCategoryTask(CategoryTask task)
        {
            // The category name is translated first, then passed as the second positional argument
            // after the goal.
            var category = translator.TranslateByPosition(categories[task.Category]);
            Description = translator.TranslateByPosition(GetDescriptionTemplate(task), goal, category);
        }
    }
}
