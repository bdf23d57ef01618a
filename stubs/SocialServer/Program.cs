// Stands in for the game's social server (WebSocket): starts it on 127.0.0.1 at the port given
// as the first argument and runs until the process is stopped.
using System;
using System.Threading;

namespace SocialServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SocialServer PORT");
                return 2;
            }
            using (var server = new WebSocketServer(port))
            {
                server.Start();
                Console.WriteLine("social server listening on ws://127.0.0.1:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
