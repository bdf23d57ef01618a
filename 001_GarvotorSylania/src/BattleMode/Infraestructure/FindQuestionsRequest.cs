/*
 * Request body for fetching questions, serialized by Newtonsoft.Json from private fields that
 * carry JsonProperty.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class FindQuestionsRequest
    {
        [JsonProperty("categories_id")]
        private List<string> categories;

        [JsonProperty("language")]
        private string language;

        public FindQuestionsRequest(string language, List<Category> categories)
        {
            this.language = language;
            // Each category is sent as its enum member name, from ToString, under categories_id.
            this.categories = categories.Select(category => category.ToString()).ToList();
        }
    }
}
