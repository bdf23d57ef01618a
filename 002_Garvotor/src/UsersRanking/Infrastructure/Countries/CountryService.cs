using UniRx;

namespace UsersRanking.Infrastructure.Countries
{
    /// <summary>
    /// The countries a local ranking can be asked for, found by code.
    /// </summary>
    public interface CountryService
    {
        IObservable<Country> Find(string id);
    }
}
