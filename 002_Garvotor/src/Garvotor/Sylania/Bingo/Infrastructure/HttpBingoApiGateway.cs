/*
 * Implements BingoApiGateway over HttpGateway with two POST calls under the user base URL from
 * UrlResolver. CollectReward posts with no body and maps the response body into BingoRewards.
 * SendGuesses converts answers and consumables into nested request classes whose JsonProperty
 * attributes fix the field names.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Bingo.Core;
using Garvotor.Sylania.Bingo.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.Bingo.Infrastructure
{
    public class HttpBingoApiGateway : BingoApiGateway
    {
        private readonly UrlResolver resolver;
        private readonly HttpGateway httpGateway;

        public HttpBingoApiGateway(UrlResolver resolver, HttpGateway httpGateway)
        {
            this.resolver = resolver;
            this.httpGateway = httpGateway;
        }

        public IObservable<BingoRewards> CollectReward()
        {
            // The URL is resolved on every call, so a changed user base URL applies to the next
            // request.
            var url = resolver.UserBaseUrl() + "/bingo/rewards";
            return httpGateway.Post(url)
                .Select(response => BingoRewardsResponse.Deserialize(response.Body).ToBingoRewards());
        }

        public IObservable<Unit> SendGuesses(IEnumerable<BingoAnswer> answers, 
            IEnumerable<BingoCurrencyAmount> consumables)
        {
            var url = resolver.UserBaseUrl() + "/bingo/answers";
            // The request is built before Post, so answers and consumables are enumerated here at
            // call time, and a null for either makes Select throw ArgumentNullException.
            var data = new SendGuessesRequest(answers, consumables);
            // AsUnitObservable drops the response, leaving callers only completion or error.
            return httpGateway.Post(url, data).AsUnitObservable();
        }

        /// <summary>
        /// JSON shape:
        /// {"answers":[{"question_id":..,"category_id":..,"answer":..}],"consumables":{"items":[{"item":..,"amount":..}]}}.
        /// Json.NET includes the private fields because they carry JsonProperty.
        /// </summary>
        private class SendGuessesRequest
        {
            [JsonProperty("answers")]
            private List<AnswerRequest> answers;
            
            [JsonProperty("consumables")]
            private ConsumablesRequest consumables;

            public SendGuessesRequest(IEnumerable<BingoAnswer> answers, IEnumerable<BingoCurrencyAmount> consumables)
            {
                this.answers = answers.Select(AnswerRequest.ToRequest).ToList();
                this.consumables = ConsumablesRequest.ToConsumablesRequest(consumables);
            }

            private class AnswerRequest
            {
                [JsonProperty("question_id")]
                private long questionId;

                [JsonProperty("category_id")]
                private string category;

                /// <summary>
                /// The guess index goes out under "answer", and the category goes out under
                /// "category_id" as its ToString text.
                /// </summary>
                [JsonProperty("answer")]
                private int index;

                private AnswerRequest(long questionId, int index, string category)
                {
                    this.questionId = questionId;
                    this.index = index;
                    this.category = category;
                }

                public static AnswerRequest ToRequest(BingoAnswer answer)
                {
                    return new AnswerRequest(answer.QuestionId, answer.GuessIndex, answer.Category.ToString());
                }
            }

            public class ConsumablesRequest
            {
                [JsonProperty("items")]
                public List<ConsumableRequest> Consumables;

                public static ConsumablesRequest ToConsumablesRequest(
                    IEnumerable<BingoCurrencyAmount> consumablesUsed)
                {
                    var consumables = consumablesUsed
                        .Select(ConsumableRequest.ToConsumableRequest).ToList();
                    var consumablesRequest = new ConsumablesRequest {Consumables = consumables};
                    return consumablesRequest;
                }
            }

            public class ConsumableRequest
            {
                [JsonProperty("item")]
                public string Item;

                [JsonProperty("amount")]
                public int Amount;

                private ConsumableRequest(string item, int amount)
                {
                    Item = item;
                    Amount = amount;
                }

                public static ConsumableRequest ToConsumableRequest(BingoCurrencyAmount currencyAmount)
                {
                    // The currency goes out as its ToString text under "item", with its amount
                    // under "amount".
                    return new ConsumableRequest(currencyAmount.Currency.ToString(), currencyAmount.Amount);
                }
            }
        }
    }
}
