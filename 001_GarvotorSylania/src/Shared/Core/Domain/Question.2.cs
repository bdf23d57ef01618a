/*
 * Holds a question's data and resolves which image URL to show. Custom questions use their own
 * ImageUrl. Other questions ask the language service, passing the platform languages in their
 * given order followed by the default culture as the last candidate.
 */
using Garvotor.Sylania.Shared.Core.Service;
using Functional.Maybe;
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Core.Domain
{
    public partial class Question
    {

        public string Id { get; private set; }
        public string Description { get; private set; }
        public List<string> Answers { get; private set; }
        public Category Category { get; private set; }     
        public string ImageUrl { get; private set; }
        public string CategoryName { get; private set; }
        public QuestionType Type { get; private set; }
        /// <summary>
        /// IsCustom is the only publicly settable property, and changing it switches which branch
        /// GetImageUrlFrom takes.
        /// </summary>
        public bool IsCustom { get; set; }


        public Question(string id, string description, List<string> answers, Category category, string imageUrl, QuestionType type, bool isCustom, string categoryName)
        {
            Id = id;
            Description = description;
            Answers = answers;
            Category = category;
            ImageUrl = imageUrl;
            Type = type;
            IsCustom = isCustom;
            CategoryName = categoryName;
        }

        public Maybe<string> GetImageUrlFrom(GameLanguageService gameLanguageService, List<string> platformLanguages)
        {
            if (IsCustom)
            {
                return ImageUrl.ToMaybe();
            }
            var select = gameLanguageService.GetImageQuestionUrlFor(this, GetCulturesOrderedByPreferences(gameLanguageService, platformLanguages));
            return select;
        }

        private List<string> GetCulturesOrderedByPreferences(GameLanguageService gameLanguageService, List<string> platformLanguages)
        {
            // The list is copied, so adding the default culture leaves the caller's list
            // unchanged. If the default culture is already among the platform languages, it
            // appears twice.
            var allCultures = new List<string>(platformLanguages);
            allCultures.Add(gameLanguageService.GetDefaultCulture().GetName());
            return allCultures;
        }
    }
}
