/*
 * Read-only clan member contract exposing raw and localized role and score.
 */
namespace Almenix.Core.Domain.Clans
{
    public interface MemberModel
    {
        string GetId();

        string GetName();

        string GetRole();

        string GetLocalizatedRole();

        bool IsLeader();

        long GetScore();
    }
}
