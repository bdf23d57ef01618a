// Stands in for the game's chat server (XMPP): starts it on 127.0.0.1 at the port given as the
// first argument and runs until the process is stopped.
using System;
using System.Threading;

namespace ChatServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: ChatServer PORT");
                return 2;
            }
            using (var server = new XmppServer(port))
            {
                server.Start();
                Console.WriteLine("chat server listening on 127.0.0.1:" + server.Port);
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
