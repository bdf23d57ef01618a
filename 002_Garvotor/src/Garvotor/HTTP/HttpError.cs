using System;

namespace Garvotor.HTTP
{
    /// <summary>
    /// The server answered with a status code outside 2xx.
    /// </summary>
    public class HttpError : Exception
    {
        public HttpError(long responseCode, string body)
            : base("HttpError " + responseCode + ": " + body)
        {
            ResponseCode = responseCode;
            Body = body;
        }

        public long ResponseCode { get; private set; }

        public string Body { get; private set; }
    }

    /// <summary>
    /// The request got no answer (no connection, timeout, aborted).
    /// </summary>
    public class NetworkError : Exception
    {
        public NetworkError(string message) : base("NetworkError: " + message)
        {
        }
    }
}
