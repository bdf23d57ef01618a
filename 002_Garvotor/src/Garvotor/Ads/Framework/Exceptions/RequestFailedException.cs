/*
 * Wraps the error from a provider's request observable, with an empty message; the cause is kept
 * in InnerException.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class RequestFailedException : Exception
    {
        public RequestFailedException(Exception innerException) : base(string.Empty, innerException)
        {
            
        }
    }
}
