/*
 * Gives the current time in UTC behind an interface.
 */
using System;

namespace Garvotor.Sylania.Shared.Infrastructure
{
    public interface Clock
    {
        DateTime NowInUTC();
    }
}
