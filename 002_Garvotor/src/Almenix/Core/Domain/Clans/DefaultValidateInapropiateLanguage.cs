/*
 * Checks a clan-creation request's name and description with the inappropriate-language service
 * and turns a failed check into an InappropriateLanguageException on the returned stream.
 */
using Almenix.Core.Exceptions;
using Almenix.Core.Infrastructure;
using UniRx;

namespace Almenix.Core.Domain.Clans
{
	public class DefaultValidateInapropiateLanguage : ValidateInapropiateLanguage
	{
		private readonly InappropriateLanguageService inappropriateLanguageService;

		public DefaultValidateInapropiateLanguage(InappropriateLanguageService inappropriateLanguageService)
		{
			this.inappropriateLanguageService = inappropriateLanguageService;
		}

		public IObservable<Unit> Execute(CreateClanRequest request)
		{
			var nameValidation = inappropriateLanguageService.Validate(request.Name);
			var descriptionValidation = inappropriateLanguageService.Validate(request.Description);

			// Zip pairs the first result of each check, so the Unit is emitted only after both
			// checks have answered.
			return Observable.Zip(nameValidation, descriptionValidation, (validName, validDescription) =>
			{
				if (!validName || !validDescription)
				{
					throw new InappropriateLanguageException();
				}

				return Unit.Default;
			});
		}
	}
}
