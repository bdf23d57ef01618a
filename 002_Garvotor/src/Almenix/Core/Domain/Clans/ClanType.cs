/*
 * Clan type enum with each value pinned, so reordering members keeps their numbers.
 */
namespace Almenix.Core.Domain.Clans
{
    public enum ClanType
    {
        Private = 0,
        Open = 1,
        Unknown = 2
    }
}
