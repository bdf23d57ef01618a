/*
 * Game-specific config for "tic_tac_5". ChallengeResponse deserialises it from the raw game_config
 * text and turns it into a TicTac5Config that carries target_score.
 */
using Garvotor.Sylania.Events.Core.Domain.Mechanics;
using Newtonsoft.Json;

namespace Garvotor.Sylania.Events.Infrastructure.Responses
{
    public class TicTac5ConfigResponse : GameTypeConfigResponse
    {
        /// <summary>
        /// Stays 0 if target_score is absent from the JSON.
        /// </summary>
        [JsonProperty("target_score")]
        public int TargetScore;
        
        public GameTypeConfig ToGameTypeConfig()
        {
            return new TicTac5Config(TargetScore);
        }
    }
}
