/*
 * Builds the JSON body for starting a game. Random sets selection type "RANDOM" and no opponent,
 * so "opponent" is omitted. Opponent sets "FRIENDS" and an opponent holding only the id.
 */
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Request
{
    public class CreateGameRequest
    {
        [JsonProperty("opponent_selection_type")]
        public string opponentSelectionType;
        [JsonProperty("opponent", NullValueHandling = NullValueHandling.Ignore)]
        public OpponentRequest opponent;
        [JsonProperty("language")]
        public string language;

        public static CreateGameRequest Random(string language)
        {
            return new CreateGameRequest()
            {
                opponentSelectionType = "RANDOM",
                language = language
            };
        }

        public static CreateGameRequest Opponent(string language, long opponentId)
        {
            // Only id is set; the flags serialize as false and facebookId is left out as null.
            OpponentRequest opponent = new OpponentRequest()
            {
                id = opponentId
            };
            return new CreateGameRequest()
            {
                opponentSelectionType = "FRIENDS",
                opponent = opponent,
                language = language
            };
        }
    }

    public class OpponentRequest
    {
        [JsonProperty("fb_show_name")]
        public bool facebookShowName;
        [JsonProperty("fb_show_picture")]
        public bool facebookShowPicture;
        [JsonProperty("has_pass")]
        public bool hasPass;
        /// <summary>
        /// Since id is a long it is never null, so it is always written, as 0 when unset.
        /// </summary>
        [JsonProperty("id", NullValueHandling = NullValueHandling.Ignore)]
        public long id;
        [JsonProperty("facebook_id", NullValueHandling = NullValueHandling.Ignore)]
        public string facebookId;
        [JsonProperty("is_app_user")]
        public bool isAppUser;
        [JsonProperty("is_favorite")]
        public bool isFavorite;

    }
}
