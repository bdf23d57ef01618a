/*
 * Emits true only when the text is not blank and the injected service also reports it as valid.
 */
using Almenix.Core.Actions.Clans;
using Almenix.Core.Infrastructure;
using Almenix.Utils;
using UniRx;
using static SocialModule.Core.Infraestructure.Utils.StringExtensions;

namespace Almenix.Core.Actions.Clans
{
    public class ValidateInappropriateLanguage
    {
        private readonly InappropriateLanguageService service;

        public ValidateInappropriateLanguage(InappropriateLanguageService service)
        {
            this.service = service;
        }

        public IObservable<bool> Execute(string text)
        {
            // The service is called even for blank input, and its answer is then ANDed with the
            // blank check, so "  " yields false.
            return Observable.Return(!text.IsNullOrEmpty() && text.Trim().Length != 0)
                .SelectMany(isNotEmpty =>
                    service.Validate(text)
                        .Select(isValid => isNotEmpty && isValid));
        }
    }
}
