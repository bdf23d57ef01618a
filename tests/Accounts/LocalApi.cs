/*
 * Serves HTTP on a loopback port from a background thread, handing each request's method, path and
 * body to the test's function and sending back its status and body as JSON. As a UrlResolver it
 * builds every user address under BaseUrl with the fixed user id 7, so gateways given this object
 * call the listener. Disposing closes the listener, which ends the thread.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Garvotor.Sylania.Shared.Core;
using static Tests.Helpers;

namespace Tests.Accounts
{
    /// <summary>
    /// A listener on this machine that answers the game's API requests as the test tells it, and
    /// the addresses the game's gateways build for a logged player with id 7.
    /// </summary>
    internal sealed class LocalApi : UrlResolver, IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        /// <summary>
        /// Takes method, absolute path and request body, and returns the status code and the
        /// response body.
        /// </summary>
        private readonly Func<string, string, string, Tuple<int, string>> answer;

        public LocalApi(Func<string, string, string, Tuple<int, string>> answer)
        {
            this.answer = answer;
            var root = "http://127.0.0.1:" + FreePort() + "/";
            listener.Prefixes.Add(root);
            listener.Start();
            // The listener serves the root, but gateways build on BaseUrl, so the paths the tests
            // see start with "/sylania/".
            BaseUrl = root + "sylania/";
            // A background thread does not keep the process alive after the tests finish.
            new Thread(Answer) { IsBackground = true }.Start();
        }

        public string BaseUrl { get; private set; }

        public string UserBaseUrl() => BaseUrl + "users/7";
        public string GameBaseUrl() => UserBaseUrl() + "/games";
        public string GameBaseUrl(long gameId) => GameBaseUrl() + "/" + gameId;
        public string GameV3BaseUrl() => UserBaseUrl() + "/v3/games";
        public string GameV4BaseUrl() => UserBaseUrl() + "/v4/games";
        /// <summary>
        /// For example, GameV3BaseUrl(5) gives BaseUrl + "users/7/v3/games/5".
        /// </summary>
        public string GameV3BaseUrl(long gameId) => GameV3BaseUrl() + "/" + gameId;
        public string GameV4BaseUrl(long gameId) => GameV4BaseUrl() + "/" + gameId;

        /// <summary>Sets a cookie on the next answer.</summary>
        public string NextCookie { get; set; }

        public void Dispose()
        {
            listener.Close();
        }

        private void Answer()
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
                    // Closing the listener makes GetContext throw, which ends this thread.
                    return;
                }
                var body = new StreamReader(context.Request.InputStream).ReadToEnd();
                var reply = answer(context.Request.HttpMethod, context.Request.Url.AbsolutePath, body);
                if (NextCookie != null)
                {
                    context.Response.AddHeader("Set-Cookie", NextCookie);
                    // The cookie is sent with one answer only.
                    NextCookie = null;
                }
                var bytes = Encoding.UTF8.GetBytes(reply.Item2);
                context.Response.StatusCode = reply.Item1;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }
    }
}
