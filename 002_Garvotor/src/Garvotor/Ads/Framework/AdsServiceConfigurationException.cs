/*
 * Exception with a message, reported for configuration problems such as an unknown placement or an
 * unsupported mediator.
 */
using System;

namespace Garvotor.Ads.Framework
{
    public class AdsServiceConfigurationException : Exception
    {
        public AdsServiceConfigurationException(string msg)
            : base(msg)
        {

        }
    }
}
