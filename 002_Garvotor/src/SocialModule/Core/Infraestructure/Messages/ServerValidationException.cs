/*
 * Carries the code and description of a server-side validation failure. The base Exception message
 * is not set, so details are read through Code and Description.
 * CatchItemRequestExceptionObservable switches on Code.
 */
using System;

namespace SocialModule.Core.Infraestructure.Messages
{
    public class ServerValidationException : Exception
    {
        private readonly string code;
        private readonly string description;

        public ServerValidationException(string code, string description)
        {
            this.code = code;
            this.description = description;
        }

        public string Code
        {
            get { return code; }
        }

        public string Description
        {
            get { return description; }
        }
    }
}
