/*
 * Checks a phrase through a blacklist word validator. Each call wraps the phrase in a request with
 * fixed whitespace criteria, adds the current language id, and maps every validation result to its
 * IsValid flag.
 */
using Com.Garvotor.BlacklistValidator;
using Com.Garvotor.BlacklistValidator.Domain;
using UniRx;
using static Com.Garvotor.BlacklistValidator.Domain.ValidationRequest;

namespace Almenix.Core.Infrastructure
{
    public class PlatformInapropiateLanguageService : InapropiateLanguageService
    {
        private readonly BlacklistWordValidatorService blacklistWordValidatorService;

        /// <summary>
        /// Every request uses this single criteria type; callers cannot choose another.
        /// </summary>
        private const CriteriaType predefinedCriteriaType = CriteriaType.Whitespace;

        public PlatformInapropiateLanguageService(BlacklistWordValidatorService blacklistWordValidatorService)
        {
            this.blacklistWordValidatorService = blacklistWordValidatorService;
        }

        public IObservable<bool> Validate(string phrase)
        {
            var wordToValidate = new ValidationRequest(phrase, predefinedCriteriaType);

            // The language id is read on each call rather than cached, so later calls use whatever
            // language is current then.
            var languageId = PreciseLocale.GetLanguageID();

            return blacklistWordValidatorService.Validate(languageId, wordToValidate).Select(result =>
            {
                return result.IsValid();
            });
        }
    }
}
