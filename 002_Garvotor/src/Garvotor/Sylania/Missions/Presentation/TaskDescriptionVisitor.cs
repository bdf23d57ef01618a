/*
 * Builds the translated goal text of one mission task. The constructor fills lookup tables from
 * task type to template key and from category to name key. The task's Accept then calls back one
 * of the Visit methods, which sets Description. Use a new instance per task, because goal is fixed
 * at construction.
 */
using Garvotor.Sylania.Missions.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Translation;
using System;
using System.Collections.Generic;
using Garvotor.Collections;
using Functional.Maybe;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class TaskDescriptionVisitor : TaskVisitor
    {
        private readonly int goal;
        private readonly Translator translator;
        private readonly Map<TaskType, string> descriptionTemplates;
        private Dictionary<Category, string> categories;

        public TaskDescriptionVisitor(int goal, Translator translator)
        {
            this.goal = goal;
            this.translator = translator;
            descriptionTemplates = Map.Empty<TaskType, string>();
            InitializeTemplates();
            InitializeCategories();
        }

        /// <summary>
        /// Stays null until a Visit method has run.
        /// </summary>
        public string Description { get; private set; }

        private void InitializeCategories()
        {
            categories = new Dictionary<Category, string>
            {
                { Category.History, "TID_trivia_cat_01" },
                { Category.Geography, "TID_trivia_cat_02" },
                { Category.Arts, "TID_trivia_cat_03" },
                { Category.Sports, "TID_trivia_cat_04" },
                { Category.Entertainment, "TID_trivia_cat_05" },
                { Category.Science, "TID_trivia_cat_06" }
            };
        }

        private void InitializeTemplates()
        {
            // Only these seven task types have templates; any other type falls back to
            // string.Empty in the lookups below.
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
            // The goal fills the template's only positional slot.
            Description = translator.TranslateByPosition(GetDescriptionTemplate(task), goal);
        }

        private string GetDescriptionTemplate(MissionTask task)
        {
            return descriptionTemplates.Get(task.Type).OrElse(string.Empty);
        }

        public void VisitStreakTask(StreakTask task)
        {
            Description = translator.TranslateByPosition(
                descriptionTemplates.Get(task.Type).OrElse(string.Empty), task.QuestionsQuantity, goal);
        }

        public void VisitCategoryTask(CategoryTask task)
        {
            // The indexer throws KeyNotFoundException for a category outside the six mapped. The
            // translated category name becomes the second argument, after the goal.
            var taskContext = translator.TranslateByPosition(categories[task.Category]);
            Description = translator.TranslateByPosition(GetDescriptionTemplate(task), goal, taskContext);
        }
    }
}
