/*
 * Contract for getting the device location as an observable of LocationInfo.
 */
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Almenix.Core.Actions.Geolocation
{
    public interface LocationService
    {
        IObservable<LocationInfo> GetLocation();
    }
}
