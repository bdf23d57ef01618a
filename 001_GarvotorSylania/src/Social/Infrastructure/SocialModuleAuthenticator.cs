/*
 * Connects the social module for a player, passing the numeric user id as its decimal string (42
 * becomes "42") together with the session cookie.
 */
using Garvotor.Sylania.Social.Core;
using SocialModule.Presentation;

namespace Garvotor.Sylania.Social.Infrastructure
{
    public class SocialModuleAuthenticator : TeamsAuthenticator
    {
        public void Connect(long userId, string sessionCookie)
        {
            SocialModule.Presentation.SocialModule.Connect(userId.ToString(), sessionCookie);
        }
    }
}
