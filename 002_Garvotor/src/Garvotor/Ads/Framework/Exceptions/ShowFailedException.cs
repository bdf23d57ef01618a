/*
 * Wraps an exception thrown by an ad's Show, with an empty message; the cause is kept in
 * InnerException.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class ShowFailedException : Exception
    {
        public ShowFailedException(Exception innerException) : base(string.Empty, innerException)
        {
            
        }
    }
}
