/*
 * Kinds of clan change event, with values pinned explicitly from zero to four.
 */
using Functional.Maybe;
using UniRx;

namespace Almenix.Core.Domain.Clans
{
    public enum ClanEventType
    {
        NewClan = 0,
        ExpelClan = 1,
        LeaveClan = 2,
        JustUpdatedClan = 3,
        CreatedClan = 4
    }
}
