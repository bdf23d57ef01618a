/*
 * Reported by AdHandler.Request while an earlier request has not yet succeeded or failed.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class AlreadyRequestingException : Exception
    {
        public AlreadyRequestingException()
        {

        }
    }
}
