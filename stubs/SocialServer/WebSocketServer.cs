// Stands in for the game's social server (WebSocket): accepts the players' sockets on 127.0.0.1
// (the user named by the handshake's Basic credentials, without the app's prefix: "tc2_dev-1" is
// the player "1", the id the client names itself by in its requests), reads each JSON request
// { type, trackingId, body } and answers { type, status, trackingId, body } from the Social
// state; events go to the named users' open sockets.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.WebSockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace SocialServer
{
    public sealed class WebSocketServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<WebSocket, string> sockets = new Dictionary<WebSocket, string>();
        private readonly Social social;
        private readonly string gameApi;
        private readonly System.Net.Http.HttpClient gameApiClient = new System.Net.Http.HttpClient();

        /// <summary>
        /// The players' sockets on port; with claimPort, the item request service's claims there too
        /// (POST /api/item-request/contribution/claim, the requester's, and .../contribution/reward/claim, a
        /// contributor's reward), whose items go to the player's inventory on the game's API (gameApi, e.g.
        /// http://127.0.0.1:5280/api) when one is given; the players' names are that API's too.
        /// </summary>
        public WebSocketServer(int port, int claimPort = 0, string gameApi = null)
        {
            this.gameApi = gameApi;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            if (claimPort > 0)
            {
                listener.Prefixes.Add("http://127.0.0.1:" + claimPort + "/api/item-request/");
            }
            social = new Social(Send, NameOf);
        }

        public void Start()
        {
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            listener.Close();
            gameApiClient.Dispose();
        }

        private void Accept()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath;
                if (context.Request.HttpMethod == "POST" && (path == "/api/item-request/contribution/claim" || path == "/api/item-request/contribution/reward/claim"))
                {
                    AnswerClaim(context, path.Contains("/reward/"));
                    continue;
                }
                string user = UserOf(context.Request.Headers["Authorization"]);
                if (!context.Request.IsWebSocketRequest || user == null)
                {
                    context.Response.StatusCode = user == null ? 401 : 400;
                    context.Response.Close();
                    continue;
                }
                WebSocket socket = context.AcceptWebSocketAsync(null).GetAwaiter().GetResult().WebSocket;
                new Thread(() => Serve(socket, user)) { IsBackground = true }.Start();
            }
        }

        /// <summary>
        /// A contributor's reward is gold, one a contribution: the client adds what the answer counts as gold.
        /// </summary>
        private void AnswerClaim(HttpListenerContext context, bool reward)
        {
            string body = new System.IO.StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
            JsonNode claim;
            try
            {
                claim = JsonNode.Parse(body);
            }
            catch (System.Text.Json.JsonException)
            {
                claim = null;
            }
            JsonObject claimed = claim == null ? new JsonObject { ["success"] = false } : social.Claim(claim, reward);
            if (claim != null && gameApi != null && (int)claimed["content"]["claimed"] > 0)
            {
                var credit = new JsonObject { ["userId"] = (string)claim["userId"], ["itemId"] = reward ? "gold" : (string)claim["itemId"], ["amount"] = (int)claimed["content"]["claimed"] };
                gameApiClient.PostAsync(gameApi + "/item-request/claims", new System.Net.Http.StringContent(credit.ToJsonString(), Encoding.UTF8, "application/json"))
                    .GetAwaiter().GetResult();
            }
            byte[] answer = Encoding.UTF8.GetBytes(claimed.ToJsonString());
            context.Response.StatusCode = claim == null ? 400 : 200;
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        /// <summary>
        /// A player's name as the game's API has it (GET social/users/ID), or the player's id where no API is given or it knows none.
        /// </summary>
        private string NameOf(string user)
        {
            if (gameApi == null)
            {
                return user;
            }
            var answer = gameApiClient.GetAsync(gameApi + "/social/users/" + user).GetAwaiter().GetResult();
            return answer.IsSuccessStatusCode ? (string)JsonNode.Parse(answer.Content.ReadAsStringAsync().GetAwaiter().GetResult())["username"] : user;
        }

        private void Serve(WebSocket socket, string user)
        {
            lock (sockets)
            {
                sockets[socket] = user;
            }
            social.LogIn(user);
            try
            {
                string text;
                while ((text = Receive(socket)) != null)
                {
                    JsonNode request;
                    try
                    {
                        request = JsonNode.Parse(text);
                    }
                    catch (System.Text.Json.JsonException)
                    {
                        continue;
                    }
                    Write(socket, social.Answer(user, request).ToJsonString());
                }
            }
            catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException)
            {
                // The player went away.
            }
            finally
            {
                lock (sockets)
                {
                    sockets.Remove(socket);
                }
                social.LogOut(user);
            }
        }

        /// <summary>
        /// Sends an event to every open socket of the users.
        /// </summary>
        private void Send(IEnumerable<string> users, string type, JsonNode body)
        {
            var names = new HashSet<string>(users);
            var message = new JsonObject { ["type"] = type, ["status"] = "SUCCESS", ["trackingId"] = null, ["body"] = body };
            List<WebSocket> open = new List<WebSocket>();
            lock (sockets)
            {
                foreach (KeyValuePair<WebSocket, string> socket in sockets)
                {
                    if (names.Contains(socket.Value))
                    {
                        open.Add(socket.Key);
                    }
                }
            }
            open.ForEach(socket => Write(socket, message.ToJsonString()));
        }

        private static string Receive(WebSocket socket)
        {
            var buffer = new byte[8192];
            var text = new StringBuilder();
            while (true)
            {
                WebSocketReceiveResult result = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).GetAwaiter().GetResult();
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, string.Empty, CancellationToken.None).GetAwaiter().GetResult();
                    return null;
                }
                text.Append(Encoding.UTF8.GetString(buffer, 0, result.Count));
                if (result.EndOfMessage)
                {
                    return text.ToString();
                }
            }
        }

        private static void Write(WebSocket socket, string text)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(text);
            lock (socket)
            {
                try
                {
                    socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None).GetAwaiter().GetResult();
                }
                catch (Exception e) when (e is WebSocketException || e is ObjectDisposedException)
                {
                    // Closed meanwhile.
                }
            }
        }

        /// <summary>
        /// The user of "Basic base64(APP-user:password)".
        /// </summary>
        private static string UserOf(string authorization)
        {
            const string Basic = "Basic ";
            if (authorization == null || !authorization.StartsWith(Basic, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            try
            {
                string credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorization.Substring(Basic.Length).Trim()));
                int colon = credentials.IndexOf(':');
                string login = colon > 0 ? credentials.Substring(0, colon) : null;
                return login?.Substring(login.IndexOf('-') + 1);
            }
            catch (FormatException)
            {
                return null;
            }
        }
    }
}
