/*
 * Member roles, with Member pinned at 0 and Leader at 1.
 */
namespace Almenix.Core.Domain.Clans
{
    public enum Role
    {
        Member = 0,
        Leader = 1
    }
}
