/*
 * Declares a promotional offer module that runs through one parameterless execute call.
 */
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public interface IPromoOfferModule
    {
        void Execute();
    }
}
