using System.Collections.Generic;
using Garvotor.Sylania.AppConfiguration.Model;
using UniRx;

namespace Garvotor.Sylania.AppConfiguration.Service
{
    /// <summary>
    /// Where the configuration comes from: the remote service or the local file.
    /// </summary>
    public interface AppConfigFetcher
    {
        IObservable<List<AppConfig>> FetchConfiguration();
    }
}
