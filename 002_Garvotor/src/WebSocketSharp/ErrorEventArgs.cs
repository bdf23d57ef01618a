using System;

namespace WebSocketSharp
{
    /// <summary>
    /// Represents the event data for the <see cref="WebSocket.OnError"/> event.
    /// </summary>
    /// <remarks>
    /// A <see cref="WebSocket.OnError"/> event occurs when the <see cref="WebSocket"/> gets an error.
    /// If you would like to get the error message, you should access the <see cref="ErrorEventArgs.Message"/> property.
    /// And if the error is due to an exception, you can get it by accessing the  <see cref="ErrorEventArgs.Exception"/>
    /// property.
    /// </remarks>
    public class ErrorEventArgs : EventArgs
    {
        #region Private Fields

        /// <summary>
        /// Stays null when the error was not caused by an exception.
        /// </summary>
        private Exception _exception;
        private string _message;

        #endregion

        #region Internal Constructors

        /// <summary>
        /// Used for errors that carry only a message and no exception.
        /// </summary>
        internal ErrorEventArgs (string message)
          : this (message, null)
        {
        }

        /// <summary>
        /// Both values are stored as given, and either one can be null.
        /// </summary>
        internal ErrorEventArgs (string message, Exception exception)
        {
            _message = message;
            _exception = exception;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the exception that caused the error.
        /// </summary>
        /// <value>
        /// A <see cref="Exception"/> that represents an exception that caused the error, or
        /// <see langword="null"/> if the error isn't due to an exception.
        /// </value>
        public Exception Exception {
            get {
                return _exception;
            }
        }

        /// <summary>
        /// Gets the error message.
        /// </summary>
        /// <value>
        /// A <see cref="string"/> that represents the error message if any, or
        /// <see langword="null"/> or <see cref="string.Empty"/> if not available.
        /// </value>
        public string Message {
            // This can be null or empty, so read Exception for the details when it is set.
            get {
                return _message;
            }
        }

        #endregion
    }
}
