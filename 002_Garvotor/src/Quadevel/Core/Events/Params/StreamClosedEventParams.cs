/*
 * Records whether a stream was closed from the client or the API. The value is fixed by one of two
 * factories and exposed as the raw "Client" or "API" string.
 */
namespace Quadevel.Core.Events.Params
{
    public class StreamClosedEventParams
    {
        private const string FromClient = "Client";
        private const string FromApi = "API";

        private readonly string from;

        private StreamClosedEventParams(string from)
        {
            this.from = from;
        }

        public static StreamClosedEventParams GetStreamClosedFromClientEventParams()
        {
            return new StreamClosedEventParams(FromClient);
        }

        public static StreamClosedEventParams GetStreamClosedFromAPIEventParams()
        {
            return new StreamClosedEventParams(FromApi);
        }

        /// <summary>
        /// The constructor is private, so this always returns one of the two constants.
        /// </summary>
        public string GetFromProperty()
        {
            return from;
        }

        public override string ToString()
        {
            return string.Format("[StreamClosedEventParams from='{0}']", from);
        }
    }
}
