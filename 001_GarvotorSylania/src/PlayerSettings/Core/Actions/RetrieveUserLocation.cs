/*
 * Gives the user's country code. It comes from the local repository when one is stored; otherwise
 * it is fetched from the gateway, reported to metrics when missing, stored locally, and any error
 * is published.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
    public class RetrieveUserLocation
    {   
        private readonly SettingsGateway settingsGateway;
        private readonly IObserver<Exception> errorPublisher;
        private readonly CountryRepository localRepository;
        private readonly Metrics metrics;
               
        protected RetrieveUserLocation()
        {
            
        }

        public RetrieveUserLocation(SettingsGateway settingsGateway, CountryRepository localRepository,
            IObserver<Exception> errorPublisher, Metrics metrics)
        {
            this.settingsGateway = settingsGateway;
            this.localRepository = localRepository;
            this.errorPublisher = errorPublisher;
            this.metrics = metrics;

        }
        
        public virtual IObservable<string> Execute()
        {
            // Only the fetch path publishes errors; a stored value is returned directly through
            // Observable.Return.
            return localRepository.Get().SelectOrElse(Observable.Return, Fetch);
        }
        
        private IObservable<string> Fetch()
        {
            // The metrics check runs before Put, so an empty or "gx" country is reported and then
            // still passed to the repository.
            return settingsGateway.GetCountry().Do(SendUserWithoutCountryEventIfEmpty).Do(localRepository.Put).PublishError(errorPublisher);
        }

        private void SendUserWithoutCountryEventIfEmpty(string country)
        {
            // The null check runs before ToLower, so a null country is never lowercased;
            // lowercasing makes "GX" match as well.
            if (String.IsNullOrEmpty(country) || country.ToLower().Equals("gx"))
            {
                metrics.UserWithoutCountry();
            }
        }
    }
}
