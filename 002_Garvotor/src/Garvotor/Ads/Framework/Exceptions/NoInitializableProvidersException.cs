/*
 * Reported by AdsService when no provider matches any configured mediator, so initialization is
 * skipped.
 */
using System;

namespace Garvotor.Ads.Framework.Exceptions
{
    public class NoInitializableProvidersException : Exception
    {
        public NoInitializableProvidersException() 
        {   
        }
    }
}
