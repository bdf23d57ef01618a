// Stands in for Ubiety's Infrastructure.AsyncSocket: the TCP connection to the XMPP server; stanzas
// are written to it as XML text. An iq asking something (get or set) counts as an outside operation of
// the engine stand-in's frame loop until the server's result or error for its id comes back (or the
// socket closes), so the frames wait for the answer as for a web request's.
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using Ubiety.Common;

namespace Ubiety.Infrastructure
{
    public class AsyncSocket
    {
        private readonly object writeLock = new object();
        private readonly HashSet<string> unanswered = new HashSet<string>();
        private TcpClient client;
        private volatile bool closed;

        public bool Connected
        {
            get { return client != null && client.Connected && !closed; }
        }

        internal Stream Stream { get; private set; }

        internal bool Closed
        {
            get { return closed; }
        }

        public void Write(Tag tag)
        {
            string type = tag.Name == "iq" ? tag.GetAttribute("type") : null;
            string asked = type == "get" || type == "set" ? tag.GetAttribute("id") : null;
            Awaiting(asked, true);
            try
            {
                Write(tag.ToString());
            }
            catch
            {
                Awaiting(asked, false);
                throw;
            }
        }

        /// <summary>A stanza read from the server: the result or error of an iq ends its wait.</summary>
        internal void Read(Quadevel.Core.Infrastructure.XMPP.TagDefinition tag)
        {
            string type = tag.LocalName == "iq" ? tag.GetAttribute("type") : null;
            if (type == "result" || type == "error")
            {
                Awaiting(tag.GetAttribute("id"), false);
            }
        }

        private void Awaiting(string id, bool asked)
        {
            if (id == null)
            {
                return;
            }
            lock (unanswered)
            {
                if (asked ? !unanswered.Add(id) : !unanswered.Remove(id))
                {
                    return;
                }
            }
            if (asked)
            {
                UnityEngine.FrameLoop.OperationStarted();
            }
            else
            {
                UnityEngine.FrameLoop.OperationEnded();
            }
        }

        internal void Connect(string host, int port)
        {
            client = new TcpClient();
            client.Connect(UnityEngine.Networking.DeviceHosts.Resolve(host), port);
            Stream = client.GetStream();
        }

        internal void Write(string xml)
        {
            if (!Connected)
            {
                throw new IOException("The XMPP socket is not connected.");
            }
            Send(xml);
        }

        /// <summary>Writes the stream's end and closes. The socket counts as closed before the end goes out, so the
        /// server's close that answers it is no error of the session.</summary>
        internal void End(string xml)
        {
            bool open = Connected;
            closed = true;
            if (open)
            {
                try
                {
                    Send(xml);
                }
                catch (System.Exception)
                {
                    // Closing anyway.
                }
            }
            Close();
        }

        private void Send(string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            lock (writeLock)
            {
                Stream.Write(bytes, 0, bytes.Length);
                Stream.Flush();
            }
        }

        internal void Close()
        {
            closed = true;
            lock (unanswered)
            {
                foreach (string id in unanswered)
                {
                    UnityEngine.FrameLoop.OperationEnded();
                }
                unanswered.Clear();
            }
            if (client != null)
            {
                client.Close();
            }
        }
    }
}
