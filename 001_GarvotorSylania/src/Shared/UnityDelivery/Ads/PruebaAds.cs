/*
 * Counts down from five, so isActive returns true for the first four calls and false from then on.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shared.UnityDelivery.Ads {
    class PruebaAds {
        private int cantInterstitials = 5;

        public bool isActive() {
            cantInterstitials--;
            bool isActive = cantInterstitials > 0;
            Debug.Log((isActive ? "" : "No ") + "ads");
            return isActive;
        }
    }
}
