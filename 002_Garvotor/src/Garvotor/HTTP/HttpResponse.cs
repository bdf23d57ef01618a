/*
 * Holds a finished HTTP answer; a null body or null headers become empty values, so readers need
 * no null checks.
 */
using System.Collections.Generic;
using System.Text;

namespace Garvotor.HTTP
{
    /// <summary>
    /// A finished HTTP exchange: status code, headers and body.
    /// </summary>
    public class HttpResponse
    {
        public HttpResponse(long responseCode, byte[] rawBody, Dictionary<string, string> responseHeaders)
        {
            ResponseCode = responseCode;
            RawBody = rawBody ?? new byte[0];
            ResponseHeaders = responseHeaders ?? new Dictionary<string, string>();
        }

        public long ResponseCode { get; private set; }

        public byte[] RawBody { get; private set; }

        public string Body
        {
            // Decodes RawBody as UTF-8 anew on each read; bytes that are not valid UTF-8 come out
            // as replacement characters.
            get { return Encoding.UTF8.GetString(RawBody); }
        }

        public Dictionary<string, string> ResponseHeaders { get; private set; }

        public override string ToString()
        {
            return ResponseCode + " " + Body;
        }
    }
}
