/*
 * HTTP client for the blacklist service. Post sends a JSON body built from a ValidationRequest
 * with a JSON Content-Type header. If no response arrives within five seconds, measured on the
 * injected scheduler, it fails with a timeout error. The body holds the phrase and an array of
 * criterion names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Com.Garvotor.BlacklistValidator.Domain;
using Newtonsoft.Json.Linq;
using UniRx;

namespace Com.Garvotor.Infrastructure
{
    public class BlacklistWordValidatorWWWClient : WWWClient
    {
        private const string RequestPhraseField = "phrase";
        private const string RequestCriteriaField = "criteria";
        private const string RequestContentTypeHeader = "Content-Type";
        private const string RequestApplicationJsonContentType = "application/json";

        private readonly IScheduler Scheduler;

        public BlacklistWordValidatorWWWClient(IScheduler scheduler)
        {
            Scheduler = scheduler;
        }

        public IObservable<string> Post(string url, ValidationRequest request)
        {
            // A timeout arrives as an OnError on the returned observable, and the caller has to
            // handle it.
            return ObservableWWW.Post(url, MakeRequestBody(request), MakeRequestHeader())
                .Timeout(TimeSpan.FromSeconds(5), Scheduler);
        }

        private byte[] MakeRequestBody(ValidationRequest request)
        {
            JObject data = new JObject();
            JArray criterias = new JArray();

            // For example, phrase "hi there" with Whitespace and Dash becomes {"phrase":"hi
            // there","criteria":["whitespace","dash"]}.
            request.GetCriteriaTypes()
                .ForEach(criteriaType => { criterias.Add(criteriaType.ToString().ToLower()); });

            data.Add(RequestPhraseField, request.GetPhrase());
            data.Add(RequestCriteriaField, criterias);

            // The JSON text is sent as UTF-8 bytes, because ObservableWWW.Post takes a byte array
            // body.
            return Encoding.UTF8.GetBytes(data.ToString());
        }

        private Dictionary<string, string> MakeRequestHeader()
        {
            return new Dictionary<string, string> { { RequestContentTypeHeader, RequestApplicationJsonContentType } };
        }
    }
}
