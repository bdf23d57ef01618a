/*
 * Serves the file repository's configuration directly, with no remote step.
 */
using System.Collections.Generic;
using Garvotor.Sylania.AppConfiguration.Infraestructure;
using Garvotor.Sylania.AppConfiguration.Model;
using Garvotor.Sylania.AppConfiguration.Repository;
using UniRx;

namespace Garvotor.Sylania.AppConfiguration.Service 
{
    public class AppConfigFetcherFromLocalFile : AppConfigFetcher 
    {
        public AppConfigFetcherFromLocalFile() 
        {
        }

        public IObservable<List<AppConfig>> FetchConfiguration() 
        {
            // The list is read when FetchConfiguration is called, not on subscription, and is
            // emitted once before the observable completes.
            return Observable.Return(GetRemoteConfiguration());
        }

        public List<AppConfig> GetRemoteConfiguration()
        {
            return AppConfigInFileRepository.GetAll();
        }
    }
}
