// Stands in for the Facebook SDK for Unity's results (Facebook.Unity): the access token of a log-in,
// and the log-in and Graph results handed to the callbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public class AccessToken
    {
        internal AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    internal class LoginResult : ILoginResult
    {
        internal LoginResult(AccessToken accessToken)
        {
            ResultDictionary = new Dictionary<string, object>
            {
                { "access_token", accessToken.TokenString },
                { "user_id", accessToken.UserId }
            };
        }

        public string Error
        {
            get { return null; }
        }

        public bool Cancelled
        {
            // Always false in this stub, unlike the Facebook SDK, where a log-in the player
            // cancels gives a result with Cancelled set to true; a caller's cancel branch never
            // runs here.
            get { return false; }
        }

        public IDictionary<string, object> ResultDictionary { get; private set; }
    }

    internal class GraphResult : IGraphResult
    {
        private GraphResult(string error, IDictionary<string, object> resultDictionary)
        {
            Error = error;
            ResultDictionary = resultDictionary;
        }

        public string Error { get; private set; }

        public bool Cancelled
        {
            get { return false; }
        }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        /// <summary>
        /// "me" (with or without ?fields=) gives the id and a name made from it; no e-mail, as for a
        /// player who keeps it back. Anything else, or no log-in, gives an error.
        /// </summary>
        internal static GraphResult For(string query, AccessToken token)
        {
            var path = query.Split('?')[0].Trim('/');
            if (token == null || path != "me")
            {
                return new GraphResult("The stand-in Graph answers only \"me\" after a log-in", new Dictionary<string, object>());
            }
            var fields = new Dictionary<string, object>
            {
                { "id", token.UserId },
                { "name", "Player " + token.UserId.Substring(token.UserId.Length - 6) }
            };
            var wanted = WantedFields(query);
            var answer = fields.Where(field => wanted == null || wanted.Contains(field.Key))
                .ToDictionary(field => field.Key, field => field.Value);
            answer["id"] = token.UserId;
            return new GraphResult(null, answer);
        }

        private static string[] WantedFields(string query)
        {
            var start = query.IndexOf("fields=", StringComparison.Ordinal);
            if (start < 0)
            {
                return null;
            }
            return query.Substring(start + "fields=".Length).Split('&')[0].Split(',');
        }
    }
}
