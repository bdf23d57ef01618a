/*
 * Keeps the user's last known location cached. Start subscribes to the location-change stream and
 * stores each value, wrapped as Maybe, in UserConfigurations.LoggedUserLocation. It then runs
 * GetLocation once. Because the subscription comes first, any value that this lookup pushes
 * through the change stream is already caught.
 */
using Almenix.Core.Actions.Geolocation;
using Almenix.Core.Configurations;
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Processors.Clans
{
    public class CacheUserLocationWhenItChanges : Startable
    {
        private readonly IObservable<LocationInfo> locationChangesObservable;
        private readonly GetLocation getLocation;

        public CacheUserLocationWhenItChanges(IObservable<LocationInfo> locationChangesObservable, GetLocation getLocation)
        {
            this.locationChangesObservable = locationChangesObservable;
            this.getLocation = getLocation;
        }

        public void Start()
        {
            locationChangesObservable.Subscribe(location =>
            {
                UserConfigurations.LoggedUserLocation = location.ToMaybe();
            });
            // The lookup result is not used here. Subscribe only triggers its execution.
            getLocation.Execute().Subscribe();
         
        }
    }
}
