/*
 * Exception that carries a close status code alongside the usual message and inner exception.
 * Every constructor funnels into the three-argument one. Constructors without a code use Abnormal,
 * and a null message is replaced by the code's own message from GetMessage. The constructors are
 * internal, so only this assembly creates the exception, while Code is public for callers that
 * catch it.
 */
using System;

namespace WebSocketSharp
{
  public class WebSocketException : Exception
  {
    #region Private Fields

    CloseStatusCode _code;

    #endregion

    #region Internal Constructors

    internal WebSocketException () : this (CloseStatusCode.Abnormal, null, null)
    {
    }

    internal WebSocketException (Exception innerException) : this (
      CloseStatusCode.Abnormal, null, innerException
    )
    {
    }

    internal WebSocketException (string message) : this (
      CloseStatusCode.Abnormal, message, null
    )
    {
    }

    internal WebSocketException (CloseStatusCode code) : this (
      code, null, null
    )
    {
    }

    internal WebSocketException (string message, Exception innerException) : this (
      CloseStatusCode.Abnormal, message, innerException
    )
    {
    }

    internal WebSocketException (CloseStatusCode code, Exception innerException) : this (
      code, null, innerException
    )
    {
    }

    internal WebSocketException (
      CloseStatusCode code, string message
    ) : this (code, message, null)
    {
    }

    internal WebSocketException (
      CloseStatusCode code, string message, Exception innerException
    ) : base (
      message ?? code.GetMessage (), innerException
    )
    {
      _code = code;
    }

    #endregion

    #region Public Properties

    public CloseStatusCode Code
    {
      get {
        return _code;
      }
    }

    #endregion
  }
}
