/*
 * Validates phrases against the remote platform endpoint and maps the JSON reply to a
 * ValidationResult. It fills the URL template with the lowercased base URL, application id and
 * locale, then posts through the WWWClient. Any failure of the request itself becomes an empty
 * response, which DefaultIfEmpty turns into a passing result with no words. Every result is
 * logged.
 */
using System;
using System.Collections.Generic;
using Com.Garvotor.BlacklistValidator.Domain;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UniRx;
using UnityEngine;

namespace Com.Garvotor.Infrastructure
{
    public class PlatformBlacklistWordValidator : BlacklistWordValidator
    {
        private const string UrlToken = ":url_id";
        private const string ApplicationIdToken = ":game_id";
        private const string LocaleIdToken = ":locale_id";

        private const string ValidField = "valid";
        private const string BlacklistedField = "blacklisted";

        private const string ValidationResourceUrlTemplate =
            ":url_id/games/:game_id/phrases/:locale_id/validate";

        private readonly WWWClient Client;
        private readonly string Url;
        private readonly string AppId;

        public PlatformBlacklistWordValidator(WWWClient client, string url, string appId)
        {
            Client = client;
            Url = url;
            AppId = appId;
        }

        public IObservable<ValidationResult> Validate(string localeId, ValidationRequest request)
        {
            var validationResourceUrl = GetValidationResourceUrl(Url, AppId, localeId);

            return Client
                .Post(validationResourceUrl, request)
                .Catch((Exception t) => Empty())
                .Select(JsonConvert.DeserializeObject<Dictionary<string, object>>)
                .Select(MapResponse)
                .DefaultIfEmpty(new ValidationResult(true, new List<string>()))
                .DoOnError(Debug.Log)
                .Do(Debug.Log);
        }

        private static IObservable<string> Empty()
        {
            return Observable.Empty<string>();
        }

        private ValidationResult MapResponse(Dictionary<string, object> response)
        {
            // A missing "valid" field counts as invalid. The value goes through ToString, so a
            // JSON boolean (giving "True") and the string "true" both parse, because bool.Parse
            // ignores case.
            var valid = response.ContainsKey(ValidField) && bool.Parse(response[ValidField].ToString());
            // A JSON array is converted directly. Any other value is wrapped as a one-element
            // array of its string form, so "bad" becomes ["bad"].
            var blacklisted = response.ContainsKey(BlacklistedField)
                ? (response[BlacklistedField] as JArray ?? new JArray(response[BlacklistedField].ToString())).ToObject<List<string>>()
                : new List<string>();

            return new ValidationResult(valid, blacklisted);
        }

        private string GetValidationResourceUrl(string url, string applicationId, string locale)
        {
            // For example, url "Base", application id "App1" and locale "EN" give
            // "base/games/app1/phrases/en/validate".
            return ValidationResourceUrlTemplate
                .Replace(UrlToken, url.ToLower())
                .Replace(ApplicationIdToken, applicationId.ToLower())
                .Replace(LocaleIdToken, locale.ToLower());
        }
    }
}
