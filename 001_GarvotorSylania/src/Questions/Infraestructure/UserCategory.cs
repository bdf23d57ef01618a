/*
 * Identifies one user's question stock for a category and language, and renders it as a text key.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Questions.Infraestructure
{
    public class UserCategory
    {
        private const string KEY = "questions";

        public readonly Category Category;
        public readonly string Language;
        public readonly long UserId;

        public UserCategory(Category category, string language, long userId)
        {
            Category = category;
            Language = language;
            UserId = userId;
        }

        public string AsText()
        {
            // Example: user 7, language "es" and a category named Art would give
            // "7_es_artquestions". The suffix is appended with no separator.
            return UserId + "_" + Language + "_" + Category.ToString().ToLower() + KEY;
        }
    }
}
