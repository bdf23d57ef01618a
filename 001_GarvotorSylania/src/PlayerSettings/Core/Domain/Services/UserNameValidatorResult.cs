/*
 * Username validation outcomes. Ok is declared last, so the default value of this enum is
 * EmptyUserName, not Ok.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Domain.Services
{
    public enum UserNameValidatorResult
    {
        EmptyUserName,
        InvalidUserNameLength,
        InvalidUserNameFormat,
        Ok
    }
}
