/*
 * Validates a user name in a fixed order: null or empty, then fewer than three characters, then
 * any character outside lowercase letters, digits, dot, underscore and hyphen, each returning its
 * own failure.
 */
using System.Text.RegularExpressions;

namespace Garvotor.Sylania.PlayerSettings.Core.Domain.Services
{
	public class UserNameValidator
	{
		private const string UserNamePattern = "^[a-z0-9._-]*$";
		private const int UserNameMinimumLength = 3;

		public virtual UserNameValidatorResult Execute(string userName)
		{
			if (string.IsNullOrEmpty(userName))
				return UserNameValidatorResult.EmptyUserName;

			if (userName.Length < UserNameMinimumLength)
				return UserNameValidatorResult.InvalidUserNameLength;

			if (!Regex.IsMatch(userName, UserNamePattern))
				return UserNameValidatorResult.InvalidUserNameFormat;

			return UserNameValidatorResult.Ok;
		}
	}
}
