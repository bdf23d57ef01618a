// Stands in for the game's HTTP API server: an HttpListener on 127.0.0.1 that answers the routes the
// game's Http*Gateway classes call, with players, inventories and settings kept in memory while it runs.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;

namespace GameServer
{
    public sealed class ApiServer : IDisposable
    {
        private const string ApiPath = "api";
        private const string SylaniaSegment = "sylania/";

        private readonly HttpListener listener = new HttpListener();
        private readonly Routes routes;

        public ApiServer(int port)
        {
            Root = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Root);
            Store = new Store(Path.Combine(AppContext.BaseDirectory, "Data"));
            routes = new Routes(Store);
        }

        public string Root { get; }

        /// <summary>The players and sessions the server keeps.</summary>
        public Store Store { get; }

        /// <summary>The address to store under the game's api_environment setting.</summary>
        public string ApiAddress => Root + ApiPath;

        public void Start()
        {
            listener.Start();
            new Thread(Listen) { IsBackground = true, Name = "GameServer" }.Start();
        }

        public void Dispose()
        {
            listener.Close();
        }

        private void Listen()
        {
            while (listener.IsListening)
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
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            Reply reply;
            try
            {
                // One request at a time: the players' data is plain memory.
                lock (routes)
                {
                    reply = routes.Answer(request.HttpMethod, RoutePath(request.Url.AbsolutePath),
                        request.QueryString, Parse(body), request.Cookies["sid"]?.Value);
                }
            }
            catch (Exception error)
            {
                reply = Reply.Error(500, error.Message);
            }

            Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + reply.Status);
            var response = context.Response;
            response.StatusCode = reply.Status;
            response.ContentType = "application/json";
            if (reply.Session != null)
            {
                response.AddHeader("Set-Cookie", "sid=" + reply.Session + "; Path=/");
            }
            var bytes = Encoding.UTF8.GetBytes(reply.Body);
            response.OutputStream.Write(bytes, 0, bytes.Length);
            response.Close();
        }

        /// <summary>
        /// The path under the API address, without the "sylania/" the game's URL resolver adds and
        /// with the doubled slashes it leaves collapsed: "/api/sylania//users/7/inventory" gives
        /// "users/7/inventory".
        /// </summary>
        private static string RoutePath(string absolutePath)
        {
            var path = Regex.Replace(absolutePath, "/+", "/").Trim('/');
            if (path.StartsWith(ApiPath + "/", StringComparison.Ordinal))
            {
                path = path.Substring(ApiPath.Length + 1);
            }
            if (path.StartsWith(SylaniaSegment, StringComparison.Ordinal))
            {
                path = path.Substring(SylaniaSegment.Length);
            }
            return path;
        }

        private static JsonObject Parse(string body)
        {
            if (string.IsNullOrWhiteSpace(body))
            {
                return new JsonObject();
            }
            return JsonNode.Parse(body) as JsonObject ?? new JsonObject();
        }
    }
}
