/*
 * Resolves the user's country through a chain of fallbacks. First it takes the stored user
 * location, checked against the known countries. Failing that, it asks the location service, and
 * last it uses the default country. Only the location-service step pushes to
 * locationChangesSubject, so listeners hear of service-provided locations but not stored or
 * default ones.
 */
using Almenix.Core.Configurations;
using Almenix.Core.Domain.Countries;
using Commons.Extensions;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using static Commons.Extensions.ListExtensions;

namespace Almenix.Core.Actions.Geolocation
{
    public class GetLocation
    {
        private readonly LocationService locationService;

        private readonly Subject<LocationInfo> locationChangesSubject;

        private readonly CountryService countryService;

        private readonly UserLocationService userLocationService;


        public GetLocation(UserLocationService userLocationService, CountryService countryService, 
                           LocationService locationService,
                           Subject<LocationInfo> locationChangesSubject)
        {
            this.userLocationService = userLocationService;
            this.countryService = countryService;
            this.locationService = locationService;
            this.locationChangesSubject = locationChangesSubject;
        }


        /// <summary>
        /// A stored location goes to Validate, and its absence sends the request straight to the
        /// location service.
        /// </summary>
        public virtual IObservable<LocationInfo> Execute()
        {
            return userLocationService.getUserLocation()
                .SelectOrElse(Validate, GetLocationFromServiceAndFireEvent);
        }

        private IObservable<LocationInfo> Validate(LocationInfo locationInfo)
        {
            // A stored code that matches no known country falls back to the service. On a match,
            // the name comes from the country list, not from the stored location. First keeps a
            // single result.
            return countryService.Find(locationInfo.CountryCode)
                                 .Select(MapCountryToLocationInfo)
                                 .SwitchIfEmpty(GetLocationFromServiceAndFireEvent)
                                 .First();
        }

        private IObservable<LocationInfo> GetLocationFromServiceAndFireEvent()
        {
            // Do fires the change event before the value moves on. If the service emits nothing,
            // the default country is used and no event fires.
            return locationService.GetLocation()
                                  .Do(locationChangesSubject.OnNext)
                                  .SwitchIfEmpty(GetDefaultLocation);
        }


        private IObservable<LocationInfo> GetDefaultLocation()
        {
            return countryService.GetDefault()
                .Select(LocationInfo.From);
        }


        private static LocationInfo MapCountryToLocationInfo(Country country)
        {
            return new LocationInfo
            {
                CountryCode = country.Id,
                CountryName = country.Name
            };
        }
    }
}
