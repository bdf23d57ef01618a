/*
 * Callback shape for passing updated user info to listeners.
 */
using Garvotor.Analytics.User;

namespace Garvotor.Analytics
{
    public delegate void UserUpdateEvent(UserInfo userInfo);
}
