// Stands in for Ubiety's Common.ErrorEventArgs, ErrorType and ErrorSeverity: what went wrong on the
// connection, and whether the client should reconnect.
using System;

namespace Ubiety.Common
{
    public enum ErrorType
    {
        XmlError,
        ConnectionFailed,
        AuthenticationFailed,
        StanzaHandling
    }

    public enum ErrorSeverity
    {
        Information,
        Reconnect,
        Disconnect,
        Fatal
    }

    public class ErrorEventArgs : EventArgs
    {
        internal ErrorEventArgs(string message, ErrorType type, ErrorSeverity severity)
        {
            Message = message;
            Type = type;
            Severity = severity;
        }

        public string Message { get; private set; }

        public ErrorType Type { get; private set; }

        public ErrorSeverity Severity { get; private set; }
    }
}
