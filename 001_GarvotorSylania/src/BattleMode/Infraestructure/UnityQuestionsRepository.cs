/*
 * Keeps a per-user queue of downloaded questions for each category and language, persisted as JSON
 * in Unity PlayerPrefs. Put groups incoming questions by category, appends each group to the list
 * already stored for that category, and writes the result back. Pop takes the question at the
 * front of a list and rewrites the shortened list. Reads look in an in-memory dictionary first and
 * fall back to the PlayerPrefs entry; only SaveQuestions fills the dictionary. Every key is built
 * from the current player id, so a player id must be available before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Commons.Extensions;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.BattleMode.Core;
using Garvotor.Sylania.BattleMode.Infraestructure.Request;
using Garvotor.Sylania.BattleMode.Infraestructure.Response;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;
using UnityEngine;
using ListExtensions = Functional.ListExtensions;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class UnityQuestionsRepository : QuestionRepository
    {

        /// <summary>
        /// Holds the lists written by SaveQuestions, keyed by UserCategory instances; FindQuestions
        /// consults it before PlayerPrefs.
        /// </summary>
        private readonly Dictionary<UserCategory, List<Question>> questionsByCategory = new Dictionary<UserCategory, List<Question>>();
        /// <summary>
        /// Read on every key build rather than captured once, so the id in use is whatever the
        /// player details report at call time.
        /// </summary>
        private readonly Func<Maybe<long>> currentUserId;

        public UnityQuestionsRepository(PlayerDetails playerDetails){
            this.currentUserId = playerDetails.GetId;
        }
        
        public void Put(List<Question> questions, string language)
        {
            // Every group from GroupBy has at least one element, so First() below cannot fail; an
            // empty input produces no groups and writes nothing.
            var questionsByCategory =
                questions.GroupBy(question => question.Category).Select(grp => grp.ToList()).ToList();
            questionsByCategory.ForEach(delegate(List<Question> newQuestions)
            {
                var category = newQuestions.First().Category;
                // AddRange appends to the list FindQuestions returned, so new questions queue
                // behind those already saved.
                var savedQuestions = FindQuestions(category, language);
                savedQuestions.AddRange(newQuestions);
                SaveQuestions(savedQuestions, category, language);
            });
        }

        public Maybe<Question> Pop(Category category, string language)
        {
            // Questions come out in the order they were stored, oldest first.
            var savedQuestions = FindQuestions(category, language);
            var maybe = savedQuestions.FirstMaybe();
            // On an empty list nothing is written and the empty Maybe is returned.
            if (maybe.HasValue)
            {
                savedQuestions.RemoveAt(0);
                SaveQuestions(savedQuestions, category, language); 
            }
            return maybe;
        }

        public int FindQuantityFor(Category category, string language)
        {
            var savedQuestions = FindQuestions(category, language);
            return savedQuestions.Count;
        }

        public void Clear(string language)
        {
            // Deletes the PlayerPrefs entry for every Category value in the given language for the
            // current player.
            EnumEx.GetValues<Category>()
                .ForEach(delegate(Category category)
                {
                    PlayerPrefs.DeleteKey(GetUserCategory(category, language).AsText());
                });
        }

        private void SaveQuestions(List<Question> questions, Category category, string language)
        {
            var userCategory = GetUserCategory(category, language);
            // The dictionary entry is replaced before the PlayerPrefs write.
            this.questionsByCategory[userCategory] = questions;
            var asResponse = QuestionsResponse.From(questions);
            PlayerPrefs.SetString(userCategory.AsText(), JsonConvert.SerializeObject(asResponse));
        }

        private List<Question> FindQuestions(Category category, string language)
        {
            var userCategory = GetUserCategory(category, language);
            if (questionsByCategory.ContainsKey(userCategory))
            {
                return questionsByCategory[userCategory];
            }

            var key = userCategory.AsText();
            // No stored entry yields a new empty list, which Put can fill and Pop reports as
            // empty.
            if (!PlayerPrefs.HasKey(key))
            {
                return new List<Question>();
            }

            var asText = PlayerPrefs.GetString(key);
            return JsonConvert.DeserializeObject<QuestionsResponse>(asText).ToQuestions();
        }

        private UserCategory GetUserCategory(Category category, string language)
        {
            // Takes Value from the Maybe, so the player id must be present.
            return new UserCategory(category, language, currentUserId().Value);
        }
    }

    /// <summary>
    /// Names one stored question list by category, language and player id; AsText yields its
    /// PlayerPrefs key.
    /// </summary>
    public class UserCategory
    {
        private const string KEY = "questions";

        public UserCategory(Category category, string language, long userId)
        {
            Category = category;
            Language = language;
            UserId = userId;
        }

        public readonly Category Category;
        public readonly string Language;
        public readonly long UserId;

        /// <summary>
        /// For player 42 and language "en", the key is "42_en_" followed by the lowercased category
        /// name and then "questions".
        /// </summary>
        public string AsText() => $"{UserId}_{Language}_{Category.ToString().ToLower()}{KEY}";
    }
}
