/*
 * Bit flags for a clan entry; combine values with bitwise OR.
 */
using System;

namespace Almenix.Core.Domain.Clans
{
    [Flags]
    public enum ClanFlags
    {
        None = 0,
        LoggedUser = 1,
        Leader = 2,
        Member = 4,
        LoggedUserIsTheLeader = 8
    }
}
