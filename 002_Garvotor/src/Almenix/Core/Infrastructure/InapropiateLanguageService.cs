/*
 * Contract for checking a phrase, with the answer delivered as an observable of booleans.
 */
using UniRx;

namespace Almenix.Core.Infrastructure
{
    public interface InapropiateLanguageService
    {
        IObservable<bool> Validate(string phrase);
    }
}
