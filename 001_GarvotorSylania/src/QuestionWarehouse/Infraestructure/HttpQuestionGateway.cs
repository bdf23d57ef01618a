/*
 * Fetches questions over HTTP for a language and a list of categories. It posts a
 * FindQuestionsRequest to the user base URL plus "/v1/questions", turns the response body into
 * domain questions through BattleGameResponse, and passes the result through
 * RethrowInvalidSession. FindQuestionsRequest is the JSON body.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.BattleMode.Infraestructure.Response;
using Garvotor.Sylania.QuestionWarehouse.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.HTTP;
using Newtonsoft.Json;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;

namespace Garvotor.Sylania.QuestionWarehouse.Infraestructure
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
            var url = resolver.UserBaseUrl() + "/v1/questions";
            var request = new FindQuestionsRequest(language, categories);
            return httpGateway
                .Post(url, request)
                .Select((HttpResponse response) =>
                {
                    return BattleGameResponse.DeserializeQuestions(response.Body).ToQuestions();
                }).RethrowInvalidSession();
        }
    }

    /// <summary>
    /// Newtonsoft writes these private fields because they carry JsonProperty attributes, under the
    /// names "categories_id" and "language".
    /// </summary>
    public class FindQuestionsRequest
    {
        [JsonProperty("categories_id")]
        private List<string> categories;

        [JsonProperty("language")]
        private string language;

        public FindQuestionsRequest(string language, List<Category> categories)
        {
            this.language = language;
            // ToString on the enum gives the member name, so the body carries category names, not
            // numeric values.
            this.categories = categories.Select(category => category.ToString()).ToList();
        }
    }
}
