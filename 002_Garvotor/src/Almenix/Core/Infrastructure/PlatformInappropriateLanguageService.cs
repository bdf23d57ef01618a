/*
 * Checks a phrase against the blacklist word validator for the device's current language, with
 * words split on whitespace. Each result is reduced to true when the phrase is accepted.
 */
using System;
using Com.Garvotor.BlacklistValidator;
using Com.Garvotor.BlacklistValidator.Domain;
using UniRx;

namespace Almenix.Core.Infrastructure
{
	public class PlatformInappropriateLanguageService : InappropriateLanguageService
	{
		private const ValidationRequest.CriteriaType predefinedCriteriaType = ValidationRequest.CriteriaType.Whitespace;
		private readonly BlacklistWordValidatorService blacklistWordValidatorService;

		public PlatformInappropriateLanguageService(BlacklistWordValidatorService blacklistWordValidatorService)
		{
			this.blacklistWordValidatorService = blacklistWordValidatorService;
		}

		public IObservable<bool> Validate(string phrase)
		{
			var request = new ValidationRequest(phrase, predefinedCriteriaType);
			// The language id is read on every call, so a change of locale applies to the next
			// validation.
			var languageID = PreciseLocale.GetLanguageID();

			return blacklistWordValidatorService.Validate(languageID, request).Select(result => result.IsValid());
		}
	}
}
