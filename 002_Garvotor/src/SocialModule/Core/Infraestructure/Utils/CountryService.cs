using UniRx;

namespace SocialModule.Core.Infraestructure.Utils
{
    /// <summary>
    /// The countries a player can be from: found by code, or the default one.
    /// </summary>
    public interface CountryService
    {
        IObservable<Country> Find(string id);

        IObservable<Country> GetDefault();
    }
}
