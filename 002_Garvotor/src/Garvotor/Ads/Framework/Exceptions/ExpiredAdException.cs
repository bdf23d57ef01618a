/*
 * Reported by AdHandler.Show when the loaded ad has already expired.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class ExpiredAdException : Exception
    {
        public ExpiredAdException()
        {

        }
    }
}
