// Part of the stand-in for websocket-sharp: reading and writing RFC 6455 frames, and the HTTP lines of
// the opening handshake, for both the client (WebSocket) and the server (Server.WebSocketServer).
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace WebSocketSharp
{
    internal static class Frames
    {
        internal const byte Continuation = 0x0;
        internal const byte Text = 0x1;
        internal const byte Close = 0x8;
        internal const byte Ping = 0x9;
        internal const byte Pong = 0xA;

        private const string AcceptGuid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";
        private static readonly RandomNumberGenerator Random = RandomNumberGenerator.Create();

        internal static byte[] RandomBytes(int count)
        {
            var bytes = new byte[count];
            lock (Random)
            {
                Random.GetBytes(bytes);
            }
            return bytes;
        }

        /// <summary>
        /// Sec-WebSocket-Accept: base64 of the SHA-1 of the key joined with the protocol's GUID.
        /// </summary>
        internal static string AcceptKey(string key)
        {
            using (var sha1 = SHA1.Create())
            {
                return Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + AcceptGuid)));
            }
        }

        /// <summary>
        /// Writes one final frame. A client masks what it sends, a server does not.
        /// </summary>
        internal static void Write(Stream stream, byte opcode, byte[] payload, bool mask)
        {
            // Any payload, however long, goes out as this one frame, while websocket-sharp splits
            // long messages into fragments.
            var frame = new List<byte>(payload.Length + 14);
            frame.Add((byte)(0x80 | opcode));
            byte maskBit = mask ? (byte)0x80 : (byte)0;
            if (payload.Length < 126)
            {
                frame.Add((byte)(maskBit | payload.Length));
            }
            else if (payload.Length <= 0xFFFF)
            {
                frame.Add((byte)(maskBit | 126));
                frame.Add((byte)(payload.Length >> 8));
                frame.Add((byte)payload.Length);
            }
            else
            {
                frame.Add((byte)(maskBit | 127));
                for (int shift = 56; shift >= 0; shift -= 8)
                {
                    frame.Add((byte)((long)payload.Length >> shift));
                }
            }
            if (mask)
            {
                byte[] key = RandomBytes(4);
                frame.AddRange(key);
                for (int i = 0; i < payload.Length; i++)
                {
                    frame.Add((byte)(payload[i] ^ key[i % 4]));
                }
            }
            else
            {
                frame.AddRange(payload);
            }
            byte[] bytes = frame.ToArray();
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        /// <summary>
        /// Reads one frame and unmasks it. Returns null when the stream has ended.
        /// </summary>
        internal static byte[] Read(Stream stream, out bool fin, out byte opcode)
        {
            fin = false;
            opcode = 0;
            byte[] head = ReadExactly(stream, 2);
            if (head == null)
            {
                return null;
            }
            fin = (head[0] & 0x80) != 0;
            opcode = (byte)(head[0] & 0x0F);
            bool masked = (head[1] & 0x80) != 0;
            long length = head[1] & 0x7F;
            if (length >= 126)
            {
                byte[] extended = ReadExactly(stream, length == 126 ? 2 : 8);
                if (extended == null)
                {
                    return null;
                }
                length = 0;
                foreach (byte b in extended)
                {
                    length = (length << 8) | b;
                }
            }
            byte[] key = masked ? ReadExactly(stream, 4) : null;
            byte[] payload = ReadExactly(stream, (int)length);
            if (payload == null || (masked && key == null))
            {
                return null;
            }
            if (masked)
            {
                for (int i = 0; i < payload.Length; i++)
                {
                    payload[i] ^= key[i % 4];
                }
            }
            return payload;
        }

        /// <summary>
        /// Reads the request or status line and the header lines up to the blank line. Header names
        /// are kept in lower case. Returns null when the stream ends first.
        /// </summary>
        internal static string ReadHead(Stream stream, Dictionary<string, string> headers)
        {
            var bytes = new List<byte>();
            while (bytes.Count < 4 || bytes[bytes.Count - 4] != '\r' || bytes[bytes.Count - 3] != '\n'
                   || bytes[bytes.Count - 2] != '\r' || bytes[bytes.Count - 1] != '\n')
            {
                int b = stream.ReadByte();
                if (b < 0)
                {
                    return null;
                }
                bytes.Add((byte)b);
            }
            string[] lines = Encoding.UTF8.GetString(bytes.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < lines.Length; i++)
            {
                int colon = lines[i].IndexOf(':');
                if (colon > 0)
                {
                    headers[lines[i].Substring(0, colon).Trim().ToLowerInvariant()] = lines[i].Substring(colon + 1).Trim();
                }
            }
            return lines.Length > 0 ? lines[0] : string.Empty;
        }

        internal static void WriteHead(Stream stream, string head)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(head + "\r\n");
            stream.Write(bytes, 0, bytes.Length);
            stream.Flush();
        }

        private static byte[] ReadExactly(Stream stream, int count)
        {
            var buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int read = stream.Read(buffer, done, count - done);
                if (read <= 0)
                {
                    return null;
                }
                done += read;
            }
            return buffer;
        }
    }
}
