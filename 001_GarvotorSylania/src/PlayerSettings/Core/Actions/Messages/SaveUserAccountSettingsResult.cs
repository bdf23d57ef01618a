/*
 * Holds the outcome of saving account settings: a success flag plus, for failures, an Error.
 * Success builds a result with no error; Fail chooses the error from the code of the server's
 * error response.
 */
using Garvotor.Sylania.PlayerSettings.Infrastructure.Response;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions.Messages
{
    public class SaveUserAccountSettingsResult
    {
        /// <summary>
        /// Server error code for a username already taken; every other code maps to UNEXPECTED_ERROR.
        /// </summary>
        private const int EXISTING_USERNAME_CODE_ERROR = 212;

        /// <summary>
        /// Error is left at its default value here; Error has a public setter.
        /// </summary>
        public SaveUserAccountSettingsResult(bool isSuccess)
        {
            IsSuccess = isSuccess;
        }
        
        public SaveUserAccountSettingsResult(bool isSuccess, Error error)
        {
            IsSuccess = isSuccess;
            Error = error;
        }

        public bool IsSuccess { get; private set; }
        
        public Error Error { get; set; }
        
        public static SaveUserAccountSettingsResult Success()
        {
            return new SaveUserAccountSettingsResult(true);
        }
        
        public static SaveUserAccountSettingsResult Fail(SaveUserAccountSettingsErrorResponse errorResponse)
        {
            // For example, a response code of 212 gives EXISTING_USERNAME, and a code of 500 gives
            // UNEXPECTED_ERROR.
            return new SaveUserAccountSettingsResult(false, errorResponse.code == EXISTING_USERNAME_CODE_ERROR ? Error.EXISTING_USERNAME : Error.UNEXPECTED_ERROR);
        }
    }
}
