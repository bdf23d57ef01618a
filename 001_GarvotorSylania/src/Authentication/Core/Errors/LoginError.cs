/*
 * Login failure exception that carries a LoginErrorReason, with one factory method for each
 * reason.
 */
using System;

namespace Garvotor.Sylania.Authentication.Core.Errors
{
    public class LoginError : Exception
    {
        public LoginError(LoginErrorReason result)
        {
            Result = result;
        }

        public LoginErrorReason Result { get; private set; }

        public static LoginError UserHasPassword()
        {
            return new LoginError(LoginErrorReason.UserHasPassword);
        }

        public static LoginError InvalidPassword()
        {
            return new LoginError(LoginErrorReason.InvalidPassword);
        }

        public static LoginError UserHasNoPassword()
        {
            return new LoginError(LoginErrorReason.UserHasNoPassword);
        }

        public static LoginError UserNotFound()
        {
            return new LoginError(LoginErrorReason.UserNotFound);
        }

        public static LoginError UnhandledError()
        {
            return new LoginError(LoginErrorReason.UnhandledError);
        }

        /// <summary>
        /// An error that is already a LoginError is returned as the same instance. Any other
        /// exception becomes a new UnhandledError, and the original exception is not kept.
        /// </summary>
        public static LoginError HandleError(Exception error)
        {
            return error as LoginError ?? UnhandledError();
        }
    }
}
