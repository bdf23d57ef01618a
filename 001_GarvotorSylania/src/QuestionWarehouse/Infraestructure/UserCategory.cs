/*
 * Identifies one stored question list by category, language and user. AsText builds its
 * PlayerPrefs key.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.QuestionWarehouse.Infraestructure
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
            // For user 42, language "en" and a category named History this gives
            // "42_en_historyquestions", with no separator before the "questions" suffix.
            return UserId + "_" + Language + "_" + Category.ToString().ToLower() +KEY;
        }
    }
}
