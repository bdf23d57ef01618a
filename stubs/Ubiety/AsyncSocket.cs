// Stands in for Ubiety's Infrastructure.AsyncSocket: the TCP connection to the XMPP server; stanzas
// are written to it as XML text.
using System.IO;
using System.Net.Sockets;
using System.Text;
using Ubiety.Common;

namespace Ubiety.Infrastructure
{
    public class AsyncSocket
    {
        private readonly object writeLock = new object();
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
            Write(tag.ToString());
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
            if (client != null)
            {
                client.Close();
            }
        }
    }
}
