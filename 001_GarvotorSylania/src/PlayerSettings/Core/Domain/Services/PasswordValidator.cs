/*
 * Checks an optional password pair. If both are absent it returns Ok; otherwise the password must
 * exist, be at least six characters long and equal the repeat, checked in that order.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.PlayerSettings.Core.Domain.Services
{
	public class PasswordValidator
	{
		private const int PasswordMinimumLength = 6;

		public virtual PasswordValidatorResult Execute(Maybe<string> password, Maybe<string> repeatedPassword)
		{
			if (!password.HasValue && !repeatedPassword.HasValue)
				return PasswordValidatorResult.Ok;
			
			if (!password.HasValue)
				return PasswordValidatorResult.EmptyPassword;

			if (password.Value.Length < PasswordMinimumLength)
				return PasswordValidatorResult.InvalidPasswordLength;

			// A missing repeat compares as an empty string, so a valid password given alone fails
			// as not matched.
			if (password.Value != repeatedPassword.OrElse(string.Empty))
				return PasswordValidatorResult.PasswordAndRepeatedPasswordNotMatched;

			return PasswordValidatorResult.Ok;
		}
	}
}
