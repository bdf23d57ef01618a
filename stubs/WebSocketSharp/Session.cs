// Part of the stand-in for websocket-sharp: one open connection after the handshake, for the client and
// the server alike. Answers pings, joins fragments, and runs the closing handshake.
using System;
using System.IO;
using System.Text;

namespace WebSocketSharp
{
    internal class Session
    {
        private readonly Stream stream;
        private readonly bool mask;
        private readonly object writeLock = new object();
        private bool closeSent;

        internal Session(Stream stream, bool mask)
        {
            this.stream = stream;
            this.mask = mask;
        }

        internal void Send(byte opcode, byte[] payload)
        {
            lock (writeLock)
            {
                if (closeSent)
                {
                    throw new WebSocketException("The connection is closing.");
                }
                Frames.Write(stream, opcode, payload, mask);
            }
        }

        internal void SendText(string data)
        {
            Send(Frames.Text, Encoding.UTF8.GetBytes(data));
        }

        /// <summary>
        /// Sends the close frame once; the connection ends when the other side's close frame comes
        /// back, or when it had already come.
        /// </summary>
        internal void SendClose(ushort code, string reason)
        {
            lock (writeLock)
            {
                if (closeSent)
                {
                    return;
                }
                closeSent = true;
                byte[] text = Encoding.UTF8.GetBytes(reason ?? string.Empty);
                var payload = new byte[text.Length + 2];
                payload[0] = (byte)(code >> 8);
                payload[1] = (byte)code;
                Array.Copy(text, 0, payload, 2, text.Length);
                Frames.Write(stream, Frames.Close, payload, mask);
            }
        }

        /// <summary>
        /// Reads until the connection ends, handing each whole message to onMessage, and tells how it
        /// ended.
        /// </summary>
        internal CloseEventArgs Run(Action<string> onMessage)
        {
            var message = new MemoryStream();
            while (true)
            {
                bool fin;
                byte opcode;
                byte[] payload = Frames.Read(stream, out fin, out opcode);
                if (payload == null)
                {
                    return new CloseEventArgs((ushort)CloseStatusCode.Abnormal, "The connection ended without a close frame.");
                }
                switch (opcode)
                {
                    case Frames.Ping:
                        lock (writeLock)
                        {
                            if (!closeSent)
                            {
                                Frames.Write(stream, Frames.Pong, payload, mask);
                            }
                        }
                        break;
                    case Frames.Pong:
                        break;
                    case Frames.Close:
                        ushort code = payload.Length >= 2 ? (ushort)((payload[0] << 8) | payload[1]) : (ushort)CloseStatusCode.Normal;
                        string reason = payload.Length > 2 ? Encoding.UTF8.GetString(payload, 2, payload.Length - 2) : string.Empty;
                        SendClose(code, reason);
                        return new CloseEventArgs(code, reason);
                    default:
                        message.Write(payload, 0, payload.Length);
                        if (fin)
                        {
                            onMessage(Encoding.UTF8.GetString(message.ToArray()));
                            message.SetLength(0);
                        }
                        break;
                }
            }
        }
    }
}
