/*
 * Defines the serializable envelope sent over the socket: a type naming the operation, an optional
 * body, and a trackingId used to match the reply.
 */
using System;

namespace SocialModule.Core.Infraestructure.Messages
{
    [Serializable]
    public class Request
    {
        public string type;
        /// <summary>
        /// Not set by either constructor; WebSocketMessagesService.Send assigns it before sending.
        /// </summary>
        public string trackingId;
        public System.Object body;

        public Request(string type, System.Object body)
        {
            this.type = type;
            this.body = body;
        }

        /// <summary>
        /// For requests without payload; body stays null.
        /// </summary>
        public Request(string type)
        {
            this.type = type;
        }

        public override string ToString()
        {
            return String.Format("Type: {0}, TrackingId: {1}, Body: {2}", type, trackingId, body);
        }
    }
}
