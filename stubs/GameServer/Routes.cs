// Stands in for the game's HTTP API server: the routes the game's Http*Gateway classes call, each
// answered from the request and the players kept in memory. Paths are taken under the API address,
// e.g. "users/login" or "users/7/inventory"; those under a player's resource need that player's session. The social server
// credits claimed items (item-request/claims) and asks for players' names (social/users/ID) without one.
using System.Collections.Specialized;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public sealed class Routes
    {
        private const int InvalidSession = 403;
        private const int NotFound = 404;

        /// <summary>Where the social server asks for a player's name (GET social/users/ID).</summary>
        private const string SocialUsers = "social/users/";

        private static readonly Regex UserPath = new Regex("^users/(\\d+)(?:/(.*))?$");

        private readonly Store store;
        private readonly AccountRoutes account;
        private readonly ShopRoutes shop;
        private readonly PlayRoutes play;
        private readonly FriendsRoutes friends;
        private readonly ClassicRoutes classic;
        private readonly QuestsRoutes quests;
        private readonly EventsRoutes events;

        public Routes(Store store)
        {
            this.store = store;
            account = new AccountRoutes(store);
            shop = new ShopRoutes(store);
            play = new PlayRoutes(store);
            friends = new FriendsRoutes(store);
            classic = new ClassicRoutes(store);
            quests = new QuestsRoutes(store);
            events = new EventsRoutes(store);
        }

        public Reply Answer(string method, string path, NameValueCollection query, JsonObject body, string session)
        {
            var match = UserPath.Match(path);
            if (method + " " + path == "POST item-request/claims")
            {
                return shop.ClaimedItems(body);
            }
            if (method == "GET" && path.StartsWith(SocialUsers))
            {
                return account.Name(path.Substring(SocialUsers.Length));
            }
            if (!match.Success)
            {
                return account.Answer(method + " " + path, body) ?? Reply.Error(NotFound, "no route " + method + " " + path);
            }
            var player = store.Authorised(session, long.Parse(match.Groups[1].Value));
            if (player == null)
            {
                return Reply.Error(InvalidSession, "invalid session");
            }
            var route = method + " " + match.Groups[2].Value;
            return account.Answer(route, player, body, session)
                   ?? shop.Answer(route, player, body)
                   ?? play.Answer(route, player, query, body)
                   ?? friends.Answer(route, player, query, body)
                   ?? classic.Answer(method, match.Groups[2].Value, player, body)
                   ?? quests.Answer(route, player)
                   ?? events.Answer(route, player, body)
                   ?? Reply.Error(NotFound, "no route " + method + " " + path);
        }
    }
}
