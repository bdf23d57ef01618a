/*
 * Marker exception with no message or inner exception; only its type carries meaning.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class AlreadyDisposedAdException : Exception
    {
        public AlreadyDisposedAdException()
        {
        }
    }
}
