// Stands in for the game's HTTP API server: favorite players, the player search and friendly duel invitations.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace GameServer
{
    public sealed class FriendsRoutes
    {
        private const int NotFound = 404;
        private const int NoSuchGuestCode = 1010;
        
        private static readonly Regex InvitationPath = new Regex("^GET v1/invitation/(\\d+)$");

        private readonly Store store;

        public FriendsRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, Player player, NameValueCollection query, JsonObject body)
        {
            switch (route)
            {
                case "GET sylania/favorites":
                    return Reply.Ok(Profiles(player.Favorites.Select(store.FindById).Where(found => found != null)));
                case "POST sylania/favorites":
                    return AddFavorite(player, body);
                case "GET search":
                    return Reply.Ok(Profiles(store.Search(query["username"] ?? query["email"], player.Id)));
                case "GET v1/invitation/active":
                    return InvitationReply(store.ActiveInvitation(player));
                case "POST v1/invitation/start":
                    return StartInvitation(player, (long) body["guest_id"]);
                case "POST v1/invitation/cancel":
                    return EndInvitation(store.FindInvitation((long) body["invitation_id"], player), "CANCELED");
                case "POST v1/invitation/accept":
                    return EndInvitation(store.FindInvitation((long) body["invitation_id"], player), "ACCEPTED");
                case "POST v1/invitation/reject":
                    return EndInvitation(store.FindInvitation((long) body["invitation_id"], player), "REJECTED");
            }
            var invitation = InvitationPath.Match(route);
            if (invitation.Success)
            {
                return InvitationReply(store.FindInvitation(long.Parse(invitation.Groups[1].Value), player));
            }
            return null;
        }

        private Reply AddFavorite(Player player, JsonObject body)
        {
            var friend = store.FindById((long) body["id"]);
            if (friend == null)
            {
                return Reply.Error(NotFound, "no such player");
            }
            if (!player.Favorites.Contains(friend.Id))
            {
                player.Favorites.Add(friend.Id);
            }
            return Reply.Ok();
        }

        private Reply StartInvitation(Player player, long guestId)
        {
            var guest = store.FindById(guestId);
            if (guest == null || guest.Id == player.Id)
            {
                return Reply.Ok(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = NoSuchGuestCode } });
            }
            return InvitationReply(store.Invite(player, guest));
        }

        /// <summary>
        /// Ends a pending invitation in the state asked (an accepted one opens the friendly battle
        /// between its two players); one already ended answers the code of the
        /// state it ended in (1021 accepted, 1022 rejected, else 1020).
        /// </summary>
        private Reply EndInvitation(Invitation invitation, string state)
        {
            if (invitation == null)
            {
                return Reply.Error(NotFound, "no such invitation");
            }
            if (!invitation.IsActive)
            {
                var code = invitation.State == "ACCEPTED" ? 1021 : invitation.State == "REJECTED" ? 1022 : 1020;
                return Reply.Ok(new JsonObject { ["success"] = false, ["error"] = new JsonObject { ["code"] = code, ["reason"] = invitation.State } });
            }
            invitation.State = state;
            if (state == "ACCEPTED")
            {
                store.OpenFriendlyBattle(invitation, DateTime.UtcNow.AddHours(PlayRoutes.BattleHours));
            }
            return Reply.Ok(new JsonObject { ["success"] = true, ["result"] = Summary(invitation) });
        }

        private static Reply InvitationReply(Invitation invitation)
        {
            if (invitation == null)
            {
                return Reply.NoContent();
            }
            return Reply.Ok(new JsonObject { ["success"] = true, ["result"] = Summary(invitation) });
        }

        private static JsonObject Summary(Invitation invitation)
        {
            return new JsonObject
            {
                ["id"] = invitation.Id,
                ["type"] = "FRIENDLY_TEAM_DUEL",
                ["is_active"] = invitation.IsActive,
                ["state"] = invitation.State,
                ["creator"] = invitation.Creator.Profile(),
                ["guest"] = invitation.Guest.Profile()
            };
        }

        private static JsonObject Profiles(IEnumerable<Player> players)
        {
            var list = new JsonArray();
            foreach (var each in players)
            {
                list.Add(each.Profile());
            }
            return new JsonObject { ["list"] = list };
        }
    }
}
