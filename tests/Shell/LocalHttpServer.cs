/*
 * Runs an HttpListener on a free local port with one background thread that serves requests one at
 * a time. Tests queue answers with Reply before making calls; for each incoming request the thread
 * records the method, raw URL, Cookie and Eter-Agent headers and body into Requests, then sends
 * the next queued answer, or 404 with an empty body once the queue is empty. Dispose stops the
 * listener, which makes the blocking GetContext throw and ends the thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using static Tests.Helpers;

namespace Tests.Shell
{
    /// <summary>
    /// A server on 127.0.0.1 that answers each request with the next scripted answer and keeps what it received.
    /// </summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly Queue<Answer> answers = new Queue<Answer>();
        private readonly Thread worker;

        public LocalHttpServer()
        {
            BaseUrl = "http://127.0.0.1:" + FreePort();
            // HttpListener accepts only prefixes ending in "/", hence the slash after the base.
            listener.Prefixes.Add(BaseUrl + "/");
            listener.Start();
            // A background thread, so it does not keep the test process alive after the tests
            // finish.
            worker = new Thread(Serve) { IsBackground = true };
            worker.Start();
        }

        public string BaseUrl { get; }

        /// <summary>
        /// The worker thread adds entries under a lock on this list; tests read it after their
        /// request has completed.
        /// </summary>
        public List<Received> Requests { get; } = new List<Received>();

        public void Reply(int status, string body, string setCookie = null)
        {
            lock (answers)
            {
                answers.Enqueue(new Answer(status, body, setCookie));
            }
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    // Blocks until a request arrives; once the listener is stopped or closed this
                    // throws and the thread returns.
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream))
                {
                    body = reader.ReadToEnd();
                }
                lock (Requests)
                {
                    Requests.Add(new Received(context.Request.HttpMethod, context.Request.RawUrl,
                        context.Request.Headers["Cookie"], context.Request.Headers["Eter-Agent"], body));
                }
                Answer answer;
                lock (answers)
                {
                    // Answers go out in the order queued, one per request whatever its path.
                    answer = answers.Count > 0 ? answers.Dequeue() : new Answer(404, "", null);
                }
                context.Response.StatusCode = answer.Status;
                if (answer.SetCookie != null)
                {
                    // Sent exactly as given, attributes included, for example "sid=abc; Path=/".
                    context.Response.Headers["Set-Cookie"] = answer.SetCookie;
                }
                var bytes = Encoding.UTF8.GetBytes(answer.Body);
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                // Close finishes the response so the client's request can complete.
                context.Response.Close();
            }
        }

        public void Dispose()
        {
            // Stop makes IsListening false and a pending GetContext throw; Close then releases the
            // listener.
            listener.Stop();
            listener.Close();
        }

        public sealed class Received
        {
            public Received(string method, string path, string cookie, string eterAgent, string body)
            {
                Method = method;
                Path = path;
                Cookie = cookie;
                EterAgent = eterAgent;
                Body = body;
            }

            public string Method { get; }
            public string Path { get; }
            public string Cookie { get; }
            public string EterAgent { get; }
            public string Body { get; }
        }

        private sealed class Answer
        {
            public Answer(int status, string body, string setCookie)
            {
                Status = status;
                Body = body;
                SetCookie = setCookie;
            }

            public int Status { get; }
            public string Body { get; }
            public string SetCookie { get; }
        }
    }
}
