/*
 * Receiver of user info updates; its method has the same signature as the UserUpdateEvent
 * delegate.
 */
using Garvotor.Analytics.User;

namespace Garvotor.Analytics.Taggers.Design
{
	public interface IUserUpdateEvent
	{
		void UpdateUserInfo(UserInfo userInfo);
	}
}
