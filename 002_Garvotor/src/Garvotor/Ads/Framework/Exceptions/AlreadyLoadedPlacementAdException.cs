/*
 * Reported by AdHandler.Request when the same placement already holds an unexpired ad.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class AlreadyLoadedPlacementAdException : Exception
    {
        public AlreadyLoadedPlacementAdException()
        {

        }
    }
}
