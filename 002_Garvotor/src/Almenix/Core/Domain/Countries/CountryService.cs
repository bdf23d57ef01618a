/*
 * Country lookups as observables: all, by id, or the default.
 */
using UniRx;

namespace Almenix.Core.Domain.Countries
{
    public interface CountryService
    {
        IObservable<Country> GetAll();

        IObservable<Country> Find(string id);

        IObservable<Country> GetDefault();
    }
}
