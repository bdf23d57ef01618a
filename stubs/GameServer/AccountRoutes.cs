// Stands in for the game's HTTP API server: sign-up, log-in, the player's account and settings.
using System.Text.Json.Nodes;

namespace GameServer
{
    public sealed class AccountRoutes
    {
        private const int BadRequest = 400;
        private const int NotFound = 404;
        private const int UserNotFoundCode = 301;
        private const int UserHasPasswordCode = 602;
        private const int InvalidPasswordCode = 604;

        private readonly Store store;

        public AccountRoutes(Store store)
        {
            this.store = store;
        }

        /// <summary>The answer to a route of the users resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, JsonObject body)
        {
            switch (route)
            {
                case "POST users":
                    return SignUp(body);
                case "POST users/login":
                    return LogIn(body);
                case "POST users/refresh":
                    return Refresh(body);
                case "POST users/password-reset":
                    return Reply.Ok();
                case "POST users/social-login":
                    return SocialLogIn(body);
                case "POST users/social-account":
                    return Reply.Ok(new JsonObject { ["email"] = store.FindByFacebookId((string) body["id"])?.Email });
            }
            return null;
        }

        /// <summary>The answer to a route under the logged player's resource, or null when the route is not one of these.</summary>
        public Reply Answer(string route, Player player, JsonObject body, string session)
        {
            switch (route)
            {
                case "GET ":
                    return Reply.Ok(User(player));
                case "PUT ":
                    return SaveAccount(player, body);
                case "PUT social":
                    player.FacebookId = (string) body["id"];
                    return Reply.Ok(new JsonObject { ["id"] = player.Id, ["username"] = player.Username, ["email"] = player.Email });
                case "DELETE social":
                    player.FacebookId = null;
                    return Reply.Ok();
                case "PUT device":
                    player.Device = body;
                    return Reply.Ok();
                case "POST logout":
                    store.CloseSession(session);
                    return Reply.Ok();
                case "GET settings":
                    return Reply.Ok(Settings(player));
                case "POST settings":
                    player.Settings = body;
                    return Reply.Ok();
                case "GET app-settings":
                    return Reply.Ok(store.AppSettings());
                case "POST ab-testing/postulation":
                    return Reply.Ok(new JsonObject { ["success"] = false });
            }
            return null;
        }

        /// <summary>A player's id and name, as the social server shows them, or 404.</summary>
        public Reply Name(string id)
        {
            var player = long.TryParse(id, out var number) ? store.FindById(number) : null;
            return player == null ? Reply.Error(NotFound, "no such player") : Reply.Ok(new JsonObject { ["id"] = player.Id, ["username"] = player.Username });
        }

        private Reply SignUp(JsonObject body)
        {
            var email = (string) body["email"];
            if (string.IsNullOrEmpty(email) || store.FindByEmail(email) != null)
            {
                return Reply.Error(BadRequest, "email taken");
            }
            var player = store.SignUp(email);
            player.Device = body["user_device"] as JsonObject;
            return Reply.Ok(UserDetail(player, true), store.OpenSession(player));
        }

        /// <summary>The player the Facebook account (else the email) belongs to, or a new one linked to it.</summary>
        private Reply SocialLogIn(JsonObject body)
        {
            var facebookId = (string) body["id"];
            var email = (string) body["email"];
            var player = store.FindByFacebookId(facebookId) ?? (string.IsNullOrEmpty(email) ? null : store.FindByEmail(email));
            var isNew = player == null;
            if (isNew)
            {
                player = store.SignUp(email);
            }
            player.FacebookId = facebookId;
            return Reply.Ok(UserDetail(player, isNew), store.OpenSession(player));
        }

        private Reply LogIn(JsonObject body)
        {
            var player = store.FindByEmail((string) body["email"]);
            if (player == null)
            {
                return Reply.Code(BadRequest, UserNotFoundCode);
            }
            var password = (string) body["password"];
            if (player.Password != null && password == null)
            {
                return Reply.Code(BadRequest, UserHasPasswordCode);
            }
            if (player.Password != null && player.Password != password)
            {
                return Reply.Code(BadRequest, InvalidPasswordCode);
            }
            return Reply.Ok(UserDetail(player, false), store.OpenSession(player));
        }

        private Reply Refresh(JsonObject body)
        {
            var player = store.FindByUsername((string) body["username"]);
            return player == null
                ? Reply.Code(BadRequest, UserNotFoundCode)
                : Reply.Ok(UserDetail(player, false), store.OpenSession(player));
        }

        private static Reply SaveAccount(Player player, JsonObject body)
        {
            player.Username = (string) body["username"] ?? player.Username;
            player.Country = (string) body["country"] ?? player.Country;
            player.Password = (string) body["new_password"] ?? player.Password;
            return Reply.Ok();
        }

        private static JsonObject UserDetail(Player player, bool isNew)
        {
            return new JsonObject
            {
                ["id"] = player.Id,
                ["email"] = player.Email,
                ["username"] = player.Username,
                ["has_pass"] = player.Password != null,
                ["is_new_user"] = isNew
            };
        }

        private static JsonObject User(Player player)
        {
            return new JsonObject
            {
                ["id"] = player.Id,
                ["email"] = player.Email,
                ["username"] = player.Username,
                ["country"] = player.Country
            };
        }

        /// <summary>The settings as posted, their "true"/"false" texts read back as booleans.</summary>
        private static JsonObject Settings(Player player)
        {
            var settings = new JsonObject();
            foreach (var entry in player.Settings)
            {
                settings[entry.Key] = entry.Value?.ToString() == "true";
            }
            return settings;
        }
    }
}
