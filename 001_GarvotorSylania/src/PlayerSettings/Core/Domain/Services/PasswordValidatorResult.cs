/*
 * Password validation outcomes. Ok is declared first, so an uninitialised value of this enum reads
 * as Ok.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Domain.Services
{
    public enum PasswordValidatorResult
    {
        Ok,
        EmptyPassword,
        InvalidPasswordLength,
        PasswordAndRepeatedPasswordNotMatched
    }
}
