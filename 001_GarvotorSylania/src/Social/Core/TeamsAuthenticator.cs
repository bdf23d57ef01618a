/*
 * Declares one call that connects using a numeric user ID and a session cookie string.
 */
namespace Garvotor.Sylania.Social.Core
{
    public interface TeamsAuthenticator
    {
        void Connect(long userId, string sessionCookie);
    }
}
