/*
 * Fetches questions by POSTing the language and category names as JSON to the /v1/questions path
 * under the resolver's user base URL. The response body is converted into domain questions through
 * the battle-mode response deserializer, and invalid-session errors are routed through
 * RethrowInvalidSession. FindQuestionsRequest is the request body; its private fields get their
 * wire names from JsonProperty.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.BattleMode.Infraestructure.Response;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.HTTP;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.Questions.Infraestructure
{
    public class HttpQuestionGateway : QuestionGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpQuestionGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<List<Question>> FindQuestions(string language, List<Category> categories)
        {
            // The path is appended directly to the base URL, so the base is expected to carry no
            // trailing slash.
            string url = resolver.UserBaseUrl() + "/v1/questions";
            var request = new FindQuestionsRequest(language, categories);
            return httpGateway.Post(url, request)
                .Select( response =>
                         {
                             return BattleGameResponse.DeserializeQuestions(response.Body).ToQuestions();
                         }).RethrowInvalidSession();
        }
    }

    public class FindQuestionsRequest
    {
        public FindQuestionsRequest(string language, List<Category> categories)
        {
            this.language = language;
            // Each category is sent as its enum member name via ToString, not as a number.
            this.categories = categories.Select(category => category.ToString()).ToList<string>();
        }

        [JsonProperty(PropertyName = "categories_id")]
        private List<string> categories;

        [JsonProperty(PropertyName = "language")]
        private string language;
    }
}
