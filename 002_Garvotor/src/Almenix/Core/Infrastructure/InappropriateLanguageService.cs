/*
 * Validate takes a phrase and reports its answer as a bool through an observable.
 */
using UniRx;

namespace Almenix.Core.Infrastructure
{
    public interface InappropriateLanguageService
    {
    	IObservable<bool> Validate(string phrase);
    }
}
