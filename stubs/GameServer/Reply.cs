// Stands in for the game's HTTP API server: one answer, its status, JSON body and the session it opens.
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class Reply
    {
        private Reply(int status, string body, string session)
        {
            Status = status;
            Body = body;
            Session = session;
        }

        public int Status { get; }
        public string Body { get; }

        /// <summary>A session to hand to the client as its cookie, or null.</summary>
        public string Session { get; }

        public static Reply Ok(JsonNode body, string session = null)
        {
            return new Reply(200, body.ToJsonString(), session);
        }

        public static Reply Ok()
        {
            return Ok(new JsonObject());
        }

        /// <summary>204: the resource asked for does not exist now (no mission, no active invitation).</summary>
        public static Reply NoContent()
        {
            return new Reply(204, string.Empty, null);
        }

        public static Reply Code(int status, int code)
        {
            return new Reply(status, new JsonObject { ["code"] = code }.ToJsonString(), null);
        }

        public static Reply Error(int status, string message)
        {
            return new Reply(status, new JsonObject { ["error"] = message }.ToJsonString(), null);
        }
    }
}
