/*
 * Builds the blacklist-word validation stack from the platform URL and application id: a WWW
 * client timed on the default time-based scheduler, wrapped by the platform validator. Each
 * Validate call is then forwarded unchanged to that validator.
 */
using Com.Garvotor.BlacklistValidator.Domain;
using Com.Garvotor.Infrastructure;
using UniRx;

namespace Com.Garvotor.BlacklistValidator
{
    public class BlacklistWordValidatorService
    {
        private readonly BlacklistWordValidator validator;

        public BlacklistWordValidatorService(string platformUrl, string platformApplicationId)
        {
            var client = new BlacklistWordValidatorWWWClient(Scheduler.DefaultSchedulers.TimeBasedOperations);
            validator = new PlatformBlacklistWordValidator(client, platformUrl, platformApplicationId);
        }

        public IObservable<ValidationResult> Validate(string localeId, ValidationRequest request)
        {
            return validator.Validate(localeId, request);
        }
    }
}
