/*
 * Reported by AdHandler.Show when it is called with no ad loaded.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class UnavailableAdException : Exception
    {
        public UnavailableAdException()
        {

        }
    }
}
