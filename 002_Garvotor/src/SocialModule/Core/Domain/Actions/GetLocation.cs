/*
 * Resolves the user's location as a stream. A stored location is kept only if the country service
 * knows its country code; otherwise the location service is asked, and if it yields nothing the
 * default country is used. Locations from the location service are pushed to the shared changes
 * subject, but stored and default ones are not.
 */
using System;
using Functional.Maybe;
using SocialModule.Core.Infraestructure.Utils;
using UniRx;
using Utils;

namespace SocialModule.Core.Domain.Actions {
    public class GetLocation {
        private readonly UserLocationService userLocationService;
        private readonly LocationService locationService;
        private readonly Subject<LocationInfo> locationChangesSubject;
        private readonly CountryService countryService;

        public GetLocation(
            UserLocationService userLocationService,
            LocationService locationService,
            Subject<LocationInfo> locationChangesSubject,
            CountryService countryService
        ) {
            this.userLocationService = userLocationService;
            this.locationService = locationService;
            this.locationChangesSubject = locationChangesSubject;
            this.countryService = countryService;
        }

        public virtual IObservable<LocationInfo> Execute() {
            Maybe<LocationInfo> userLocation = userLocationService.getUserLocation();
            
            return userLocation.SelectOrElse(
                (locationInfo) => Validate(locationInfo), 
                () => GetLocationFromServiceAndFireEvent()
            );
        }

        private IObservable<LocationInfo> Validate(LocationInfo locationInfo) {
            // The result is rebuilt from the found country and keeps only its id and name; First
            // takes a single match and completes.
            return countryService.Find(locationInfo.CountryCode)
                .Select<Country, LocationInfo>(MapCountryToLocationInfo)
                .SwitchIfEmpty(GetLocationFromServiceAndFireEvent)
                .First();
        }

        private IObservable<LocationInfo> GetLocationFromServiceAndFireEvent() {
            // Do publishes each fetched location before it reaches the caller; SwitchIfEmpty swaps
            // in the default only when the service completes without a value.
            return locationService.GetLocation()
                .Do(locationChangesSubject.OnNext)
                .SwitchIfEmpty(GetDefaultLocation);
        }

        private IObservable<LocationInfo> GetDefaultLocation() {
            return countryService.GetDefault()
                .Select<Country, LocationInfo>(LocationInfo.From);
        }

        private static LocationInfo MapCountryToLocationInfo(Country country) {
            return new LocationInfo {
                CountryCode = country.Id,
                CountryName = country.Name
            };
        }
    }
}
