// Stands in for the game's social server (WebSocket): starts it on 127.0.0.1 at the port given
// as the first argument, with the item request service's claims on the second (by default 9200,
// the development environment's) crediting the claimed items on the game's API the third names
// (e.g. http://127.0.0.1:5280/api), and runs until the process is stopped.
using System;
using System.Threading;

namespace SocialServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port;
            int claimPort = 9200;
            if (args.Length < 1 || !int.TryParse(args[0], out port) || (args.Length > 1 && !int.TryParse(args[1], out claimPort)))
            {
                Console.Error.WriteLine("usage: SocialServer PORT [ITEM_REQUEST_PORT [GAME_API]]");
                return 2;
            }
            using (var server = new WebSocketServer(port, claimPort, args.Length > 2 ? args[2] : null))
            {
                server.Start();
                Console.WriteLine("social server listening on ws://127.0.0.1:" + port + "/, item request claims on http://127.0.0.1:"
                    + claimPort + "/api/item-request/");
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
