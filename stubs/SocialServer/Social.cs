// Stands in for the game's social server (WebSocket): what it keeps while it runs (players,
// clans, item requests) and its answer to each request type the client sends; it also answers the
// item request service's claims of a request's contributions and of a contributor's reward, as it holds them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace SocialServer
{
    internal sealed class Social
    {
        private const int MaxMembers = 50;
        private const long ItemRequestLifetime = 8 * 60 * 60 * 1000L;

        private readonly Action<IEnumerable<string>, string, JsonNode> send;
        private readonly Func<string, string> nameOf;
        private readonly Dictionary<string, int> online = new Dictionary<string, int>();
        private readonly List<Clan> clans = new List<Clan>();
        private readonly List<ItemRequest> itemRequests = new List<ItemRequest>();
        private readonly Dictionary<string, string> matchRequesters = new Dictionary<string, string>();
        private int lastId;

        public Social(Action<IEnumerable<string>, string, JsonNode> send, Func<string, string> nameOf)
        {
            this.send = send;
            this.nameOf = nameOf;
        }

        public void LogIn(string user)
        {
            lock (this)
            {
                online[user] = (online.TryGetValue(user, out int sockets) ? sockets : 0) + 1;
            }
        }

        public void LogOut(string user)
        {
            lock (this)
            {
                if (online.TryGetValue(user, out int sockets) && sockets > 1)
                {
                    online[user] = sockets - 1;
                }
                else
                {
                    online.Remove(user);
                }
            }
        }

        public JsonObject Answer(string user, JsonNode request)
        {
            string type = (string)request["type"];
            JsonObject body = request["body"] as JsonObject ?? new JsonObject();
            JsonNode answer;
            try
            {
                lock (this)
                {
                    answer = Handle(user, type, body);
                }
            }
            catch (Refused refused)
            {
                return Reply(type, request, "FAILURE", new JsonObject { ["code"] = refused.Code, ["error"] = refused.Message });
            }
            return Reply(type == "ping" ? "pong" : type, request, "SUCCESS", answer);
        }

        private JsonNode Handle(string user, string type, JsonObject body)
        {
            switch (type)
            {
                case "ping":
                case "updatedRequired":
                    return null;
                case "createClan":
                    return CreateClan(user, body).Info(nameOf);
                case "updateClan":
                    UpdateClan(user, body);
                    return null;
                case "getClanByUserId":
                    return ClanOf(Text(body, "userId") ?? user)?.Info(nameOf) ?? new JsonObject();
                case "getClanById":
                    return Find(Text(body, "id")).Info(nameOf);
                case "searchClan":
                    return Page(clans.Where(c => Matches(c, body)).OrderBy(c => c.Name, StringComparer.OrdinalIgnoreCase), body);
                case "getClansRanking":
                    // No client request carries a clan's score, so every score is 0 and the largest clans rank first.
                    return Page(clans.Where(c => Matches(c, body)).OrderByDescending(c => c.Members.Count), body);
                case "getOnlineUsers":
                    return new JsonObject { ["online"] = Find(Text(body, "id")).Members.Count(m => online.ContainsKey(m.Id)) };
                case "addClanUser":
                    AddClanUser(Text(body, "clanId"), Text(body, "userId") ?? user);
                    return null;
                case "removeClanUser":
                    RemoveClanUser(user, Text(body, "clanId"), Text(body, "userId") ?? user);
                    return null;
                case "getUsersRanking":
                case "getFriendsRanking":
                    return UsersRanking(body);
                case "createItemRequest":
                    CreateItemRequest(user, body);
                    return null;
                case "createItemRequestContribution":
                    Contribute(user, Text(body, "itemRequestId"));
                    return null;
                case "createMatchRequest":
                    MatchEvent(user, "matchRequestCreated", new JsonObject { ["requestBy"] = user, ["ttl"] = (int?)body["ttl"] ?? 0, ["id"] = Text(body, "id") });
                    matchRequesters[Text(body, "id") ?? string.Empty] = user;
                    return null;
                case "acceptMatchRequest":
                    // the request is the clan's (its id): the one who asked is who it was kept for
                    string requester = matchRequesters.TryGetValue(Text(body, "id") ?? string.Empty, out string asked) ? asked
                        : throw new Refused("not_found", "no such match request");
                    MatchEvent(user, "matchRequestAccepted", new JsonObject { ["requestBy"] = requester, ["acceptBy"] = user, ["id"] = Text(body, "id") });
                    return null;
                case "cancelMatchRequest":
                    MatchEvent(user, "matchRequestCancelled", new JsonObject { ["requestBy"] = user, ["id"] = Text(body, "id") });
                    matchRequesters.Remove(Text(body, "id") ?? string.Empty);
                    return null;
                default:
                    throw new Refused("unknown_type", "no such request: " + type);
            }
        }

        private Clan CreateClan(string user, JsonObject body)
        {
            if (ClanOf(user) != null)
            {
                throw new Refused("already_in_clan", "the player already has a clan");
            }
            string name = Text(body, "name");
            if (string.IsNullOrEmpty(name))
            {
                throw new Refused("invalid_name", "a clan needs a name");
            }
            var clan = new Clan
            {
                Id = NextId("clan"), Name = name, Emblem = Text(body, "emblem"), Description = Text(body, "description"),
                Location = Text(body, "location"), Type = Text(body, "type") ?? "OPEN"
            };
            clan.Code = clan.Id.ToUpperInvariant();
            clan.Conversation = clan.Id + "-chat";
            clan.Members.Add(new Member { Id = user, Role = "LEADER" });
            clans.Add(clan);
            return clan;
        }

        private void UpdateClan(string user, JsonObject body)
        {
            Clan clan = Find(Text(body, "id"));
            if (!clan.Members.Any(m => m.Id == user && m.Role == "LEADER"))
            {
                throw new Refused("not_leader", "only the leader changes the clan");
            }
            clan.Name = Text(body, "name") ?? clan.Name;
            clan.Description = Text(body, "description") ?? clan.Description;
            clan.Location = Text(body, "location") ?? clan.Location;
            clan.Emblem = Text(body, "emblem") ?? clan.Emblem;
            clan.Type = Text(body, "type") ?? clan.Type;
            send(clan.Members.Select(m => m.Id), "updatedRequired", new JsonObject { ["id"] = clan.Id });
        }

        private void AddClanUser(string clanId, string userId)
        {
            Clan clan = Find(clanId);
            if (ClanOf(userId) != null)
            {
                throw new Refused("already_in_clan", "the player already has a clan");
            }
            if (clan.Members.Count >= MaxMembers)
            {
                throw new Refused("clan_full", "the clan is full");
            }
            clan.Members.Add(new Member { Id = userId, Role = "MEMBER" });
            // the joiner too: its device stores the clan it joined when it hears of it
            send(clan.Members.Select(m => m.Id), "updatedRequired", new JsonObject { ["id"] = clan.Id });
        }

        private void RemoveClanUser(string user, string clanId, string userId)
        {
            Clan clan = Find(clanId);
            if (userId != user && !clan.Members.Any(m => m.Id == user && m.Role == "LEADER"))
            {
                throw new Refused("not_leader", "only the leader expels");
            }
            clan.Members.RemoveAll(m => m.Id == userId);
            if (clan.Members.Count == 0)
            {
                clans.Remove(clan);
            }
            else if (!clan.Members.Any(m => m.Role == "LEADER"))
            {
                clan.Members[0].Role = "LEADER";
            }
            if (userId != user)
            {
                send(new[] { userId }, "clanExpelled", new JsonObject { ["id"] = clan.Id });
            }
            send(clan.Members.Select(m => m.Id), "updatedRequired", new JsonObject { ["id"] = clan.Id });
        }

        private JsonObject UsersRanking(JsonObject body)
        {
            var users = new SortedSet<string>(online.Keys);
            users.UnionWith(clans.SelectMany(c => c.Members).Select(m => m.Id));
            // a location asks for one country's ranking (a country's code in either case: "AR", "ar"): a player's country is
            // the one their clan gives
            string location = Text(body, "location");
            IEnumerable<JsonNode> items = users.Where(id => string.IsNullOrEmpty(location)
                || string.Equals(ClanOf(id)?.Location, location, StringComparison.OrdinalIgnoreCase)).Select(id =>
            {
                Clan clan = ClanOf(id);
                // every row carries a clan object (the client reads clan.name of each row); a player with no clan gets an empty one
                return (JsonNode)new JsonObject
                {
                    ["user"] = new JsonObject { ["id"] = id, ["name"] = nameOf(id), ["location"] = clan?.Location, ["score"] = "0" },
                    ["clan"] = new JsonObject { ["id"] = clan?.Id, ["name"] = clan?.Name }
                };
            });
            return new JsonObject { ["items"] = new JsonArray(Slice(items, body).ToArray()) };
        }

        private void CreateItemRequest(string user, JsonObject body)
        {
            Clan clan = ClanOf(user) ?? throw new Refused("no_clan", "item requests need a clan");
            var requestees = (body["requestees"] as JsonArray)?.Select(r => (string)r).ToList() ?? new List<string>();
            itemRequests.Add(new ItemRequest
            {
                Id = NextId("itemrequest"), ClanId = clan.Id, Requester = user, ItemId = Text(body, "itemId"), Tag = Text(body, "tag"),
                CreatedAt = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), MaxContributions = Math.Max(1, requestees.Count)
            });
            SendItemRequests(clan);
        }

        private void Contribute(string user, string itemRequestId)
        {
            ItemRequest request = itemRequests.Find(r => r.Id == itemRequestId) ?? throw new Refused("not_found", "no such item request");
            if (request.Requester == user || request.Contributors.Contains(user))
            {
                throw new Refused("not_allowed", "the player can't contribute to this request");
            }
            if (request.Contributors.Count >= request.MaxContributions)
            {
                throw new Refused("completed", "the item request is completed");
            }
            request.Contributors.Add(user);
            SendItemRequests(Find(request.ClanId));
        }

        /// <summary>
        /// The item request service's claims (HTTP, see WebSocketServer): the requester takes the contributions it names
        /// that are still to take, or a contributor (asContributor) the reward for its own that it names; each is taken
        /// once, the claimer alone hears of it (the others' claims don't change: told of the giver's, the asker claimed
        /// again what it was claiming), and the answer counts them.
        /// </summary>
        public JsonObject Claim(JsonNode claim, bool asContributor)
        {
            lock (this)
            {
                string user = (string)claim["userId"];
                ItemRequest request = itemRequests.Find(r => r.Id == (string)claim["itemRequestId"]
                    && (asContributor ? r.Contributors.Contains(user) : r.Requester == user));
                var named = (claim["contributionIds"] as JsonArray)?.Select(c => (string)c).ToList() ?? new List<string>();
                int claimed = 0;
                for (int i = 0; request != null && i < request.Contributors.Count; i++)
                {
                    string id = request.Id + "-" + i;
                    if (named.Contains(id) && (!asContributor || request.Contributors[i] == user)
                        && (asContributor ? request.Rewarded : request.Consumed).Add(id))
                    {
                        claimed++;
                    }
                }
                Clan clan = request == null ? null : clans.Find(c => c.Id == request.ClanId);
                if (claimed > 0 && clan != null)
                {
                    SendItemRequests(clan, new[] { user });
                }
                return new JsonObject { ["success"] = request != null, ["content"] = new JsonObject { ["claimed"] = claimed } };
            }
        }

        private void SendItemRequests(Clan clan, IEnumerable<string> users = null)
        {
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            var list = new JsonArray(itemRequests.Where(r => r.ClanId == clan.Id).Select(r => (JsonNode)r.Dto(now, nameOf)).ToArray());
            send(users ?? clan.Members.Select(m => m.Id), "itemRequestUpdated", new JsonObject { ["list"] = list });
        }

        private void MatchEvent(string user, string type, JsonObject body)
        {
            Clan clan = ClanOf(user) ?? throw new Refused("no_clan", "match requests need a clan");
            send(clan.Members.Select(m => m.Id), type, body);
        }

        private static bool Matches(Clan clan, JsonObject condition)
        {
            string name = Text(condition, "name");
            string location = Text(condition, "location");
            return (string.IsNullOrEmpty(name) || clan.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0)
                && (string.IsNullOrEmpty(location) || string.Equals(location, clan.Location, StringComparison.OrdinalIgnoreCase));
        }

        private static JsonObject Page(IEnumerable<Clan> found, JsonObject condition)
        {
            return new JsonObject { ["items"] = new JsonArray(Slice(found.Select(c => (JsonNode)c.Summary()), condition).ToArray()) };
        }

        private static IEnumerable<JsonNode> Slice(IEnumerable<JsonNode> items, JsonObject condition)
        {
            int from = int.TryParse(Text(condition, "from"), out int start) ? start : 0;
            int size = int.TryParse(Text(condition, "size"), out int count) ? count : 50;
            return items.Skip(from).Take(size);
        }

        private Clan ClanOf(string user)
        {
            return clans.Find(c => c.Members.Any(m => m.Id == user));
        }

        private Clan Find(string clanId)
        {
            return clans.Find(c => c.Id == clanId) ?? throw new Refused("not_found", "no such clan");
        }

        private string NextId(string prefix)
        {
            return prefix + "-" + ++lastId;
        }

        private static string Text(JsonObject body, string name)
        {
            JsonNode value = body[name];
            return value == null ? null : value.ToString();
        }

        private static JsonObject Reply(string type, JsonNode request, string status, JsonNode body)
        {
            return new JsonObject { ["type"] = type, ["status"] = status, ["trackingId"] = (string)request["trackingId"], ["body"] = body };
        }

        private sealed class Refused : Exception
        {
            public Refused(string code, string message) : base(message)
            {
                Code = code;
            }

            public string Code { get; }
        }

        private sealed class Member
        {
            public string Id;
            public string Role;
        }

        private sealed class Clan
        {
            public readonly List<Member> Members = new List<Member>();
            public string Id;
            public string Code;
            public string Name;
            public string Emblem;
            public string Description;
            public string Location;
            public string Type;
            public string Conversation;

            public JsonObject Info(Func<string, string> nameOf)
            {
                JsonObject info = Summary();
                info["code"] = Code;
                info["type"] = Type;
                info["description"] = Description;
                info["conversation"] = Conversation;
                info["members"] = new JsonArray(Members.Select(m => (JsonNode)new JsonObject
                {
                    ["id"] = m.Id, ["name"] = nameOf(m.Id), ["role"] = m.Role, ["score"] = 0
                }).ToArray());
                return info;
            }

            public JsonObject Summary()
            {
                return new JsonObject
                {
                    ["id"] = Id, ["name"] = Name, ["members"] = Members.Count, ["emblem"] = Emblem, ["score"] = 0, ["location"] = Location
                };
            }
        }

        private sealed class ItemRequest
        {
            public readonly List<string> Contributors = new List<string>();
            public readonly HashSet<string> Consumed = new HashSet<string>();
            public readonly HashSet<string> Rewarded = new HashSet<string>();
            public string Id;
            public string ClanId;
            public string Requester;
            public string ItemId;
            public string Tag;
            public long CreatedAt;
            public int MaxContributions;

            public JsonObject Dto(long now, Func<string, string> nameOf)
            {
                long remaining = Math.Max(0, CreatedAt + ItemRequestLifetime - now);
                string status = Contributors.Count >= MaxContributions ? "COMPLETED" : remaining > 0 ? "ACTIVE" : "EXPIRED";
                return new JsonObject
                {
                    ["id"] = Id, ["requester"] = Requester, ["requesterName"] = nameOf(Requester), ["itemId"] = ItemId, ["createdAt"] = CreatedAt,
                    ["contributions"] = new JsonArray(Contributors.Select((c, i) => (JsonNode)new JsonObject
                    {
                        ["id"] = Id + "-" + i, ["userId"] = c, ["requesterStatus"] = Consumed.Contains(Id + "-" + i) ? "CONSUMED" : "ACTIVE",
                        ["contributorStatus"] = Rewarded.Contains(Id + "-" + i) ? "CONSUMED" : "ACTIVE"
                    }).ToArray()),
                    ["maxContributions"] = MaxContributions, ["status"] = status, ["tag"] = Tag, ["remainingTime"] = remaining
                };
            }
        }
    }
}
