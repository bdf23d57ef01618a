// Stands in for Ubiety's Infrastructure.MechanismType: the SASL mechanisms the client may use (PLAIN).
using System;

namespace Ubiety.Infrastructure
{
    [Flags]
    public enum MechanismType
    {
        None = 0,
        Plain = 1
    }
}
