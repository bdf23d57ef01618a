/*
 * Player settings errors: an existing username or an unexpected error.
 */
namespace Garvotor.Sylania.PlayerSettings.Core.Actions.Messages
{
    public enum Error
    {
        EXISTING_USERNAME,
        UNEXPECTED_ERROR,
    }
}
