/*
 * Switches the Appboy SDK to the given user id first, so the email set next belongs to that user.
 */
using Appboy;
using Garvotor.Sylania.Notifications.Core;

namespace Garvotor.Sylania.Notifications.Infrastructure
{
    public class AppboyLogin : CampaingLogin
    {
        public void Login(string userId, string email)
        {
            AppboyBinding.ChangeUser(userId);
            AppboyBinding.SetUserEmail(email);
        }
    }
}
