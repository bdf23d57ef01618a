/*
 * Sets a user property to any object value by key.
 */
namespace Garvotor.Sylania.Shared.Core
{
	public interface UserPropertyLogger
	{
		void SetUserProperty(string key, object value);
	}
}
