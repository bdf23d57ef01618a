/*
 * Stores queued questions per user, category and language in a dictionary cache, backed by Unity
 * PlayerPrefs as JSON. FindQuestions checks the cache first, then PlayerPrefs, and returns an
 * empty list when neither has an entry. Put and Pop change that list, and SaveQuestions writes it
 * to both places. Keys come from UserCategory and use the current user id from the player details
 * gateway.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Commons.Extensions;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Newtonsoft.Json;
using UnityEngine;
using Garvotor.Sylania.BattleMode.Infraestructure.Response;
using Garvotor.Sylania.QuestionWarehouse.Shared;
using Functional.Maybe;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionWarehouse.Infraestructure
{
    public class UnityQuestionsRepository : QuestionRepository
    {
        private readonly Dictionary<UserCategory, List<Question>> questionsByCategory = new Dictionary<UserCategory, List<Question>>();

        /// <summary>
        /// Held as a function and called each time a key is built, so the keys follow whichever
        /// user is current at call time.
        /// </summary>
        private readonly Func<Maybe<long>> currentUserId;

        public UnityQuestionsRepository(QuestionPlayerDetailsGateway playerDetails)
        {
            currentUserId = playerDetails.GetId;
        }

        public void Put(List<Question> questions, string language)
        {
            // Groups incoming questions by category so that each group is appended once and saved
            // once: three questions for A and two for B lead to two saves.
            var questionsByCategories = questions.GroupBy(question => question.Category).Select(questionBelongingToCategory => questionBelongingToCategory.ToList()).ToList();
            questionsByCategories.ForEach((List<Question> newQuestions) =>
            {
                // First is never empty here, because GroupBy yields no empty groups.
                var category = newQuestions.First().Category;
                // A list loaded from PlayerPrefs is not cached yet; the SaveQuestions call below
                // puts it into the dictionary.
                List<Question> questionsList = FindQuestions(category, language);
                questionsList.AddRange(newQuestions);
                SaveQuestions(questionsList, category, language);
            });
        }

        /// <summary>
        /// Works first-in first-out, taking the oldest question at index 0. On an empty list it
        /// returns Nothing and writes nothing.
        /// </summary>
        public Functional.Maybe.Maybe<Question> Pop(Category category, string language)
        {
            var questionsList = FindQuestions(category, language);
            var firstQuestion = questionsList.FirstMaybe();
            if (firstQuestion.HasValue)
            {
                // When the list came from the cache, this changes the cached list itself;
                // SaveQuestions then rewrites the PlayerPrefs entry.
                questionsList.RemoveAt(0);
                SaveQuestions(questionsList, category, language);
            }
            return firstQuestion;
        }

        public int FindQuantityFor(Category category, string language)
        {
            var questionsList = FindQuestions(category, language);
            return questionsList.Count;
        }

        /// <summary>
        /// Deletes the stored PlayerPrefs entries and the in-memory cached lists for the language.
        /// </summary>
        public void Clear(string language)
        {
            // Covers every Category value, but only for the current user's keys.
            var categories = EnumEx.GetValues<Category>();
                categories.ForEach(category =>
                {
                    var userCategory = GetUserCategory(category, language);
                    questionsByCategory.Remove(userCategory);
                    var key = userCategory.AsText();
                    PlayerPrefs.DeleteKey(key);
                });
        }

        private void SaveQuestions(List<Question> questions, Category category, string language){
            var userCategory = GetUserCategory(category, language);
            questionsByCategory[userCategory] = questions;

            // Converted through QuestionsResponse so that FindQuestions can read it back with
            // ToQuestions.
            var serializableQuestion = QuestionsResponse.From(questions);

            var serialize = JsonConvert.SerializeObject(serializableQuestion);

            PlayerPrefs.SetString(userCategory.AsText(), serialize);
        }

        /// <summary>
        /// A list read from PlayerPrefs is not added to the dictionary here, so until a save
        /// happens, each lookup deserializes the stored string again.
        /// </summary>
        private List<Question> FindQuestions(Category category, string language)
        {
            var userCategory = GetUserCategory(category, language);
            
            if (questionsByCategory.ContainsKey(userCategory))
            {
                return questionsByCategory[userCategory];
            }

            string key = userCategory.AsText();
            if (!PlayerPrefs.HasKey(key))
            {
                return new List<Question>();
            }

            var serialized = PlayerPrefs.GetString(key);
            return JsonConvert.DeserializeObject<QuestionsResponse>(serialized).ToQuestions();
        }

        private UserCategory GetUserCategory(Category category, string language)
        {
            // Calls Value on the user id, so a current user id is required.
            return new UserCategory(category, language, currentUserId().Value);
        }
    }
}
