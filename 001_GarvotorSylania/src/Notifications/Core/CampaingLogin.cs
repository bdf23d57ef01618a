/*
 * Campaign login that takes a user id and an email.
 */
namespace Garvotor.Sylania.Notifications.Core
{
    public interface CampaingLogin
    {
        void Login(string userId, string email);
    }
}
