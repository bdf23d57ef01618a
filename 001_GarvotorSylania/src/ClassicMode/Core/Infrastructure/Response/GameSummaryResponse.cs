/*
 * Maps a game summary JSON payload onto public fields and converts it into a GameSummary domain
 * object. After Json.NET fills the fields, OnDeserializedMethod scans the raw events for the first
 * GAME_ENDED entry and caches its crowns reward, which Deserialize later reads. Deserialize picks
 * this player's and the opponent's records by MyPlayerNumber and counts their crowns as the score.
 * It also turns the dates and end reason into optional values and derives the two pending-approval
 * flags from status, sub-status, turn and randomness.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Response;
using Functional.Maybe;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static Functional.Maybe.MaybeLinq;
using static Functional.Maybe.MaybeReturns;
using static Functional.Maybe.MaybeConvertions;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class GameSummaryResponse
    {
        [JsonProperty("id")] public long Id;
        [JsonProperty("language")] public string Language;
        [JsonProperty("opponent")] public OpponentResponse Opponent;
        [JsonProperty("my_turn")] public bool MyTurn;
        [JsonProperty("game_status")] public string GameStatus;
        [JsonProperty("sub_status")] public string GameSubStatus;
        [JsonProperty("round_number")] public int RoundNumber;
        [JsonProperty("my_player_number")] public int MyPlayerNumber;
        [JsonProperty("player_one")] public PlayerResponse PlayerOne;
        [JsonProperty("player_two")] public PlayerResponse PlayerTwo;
        /// <summary>
        /// Because null values are ignored, a JSON null or a missing win key leaves this field
        /// false.
        /// </summary>
        [JsonProperty("win", NullValueHandling = NullValueHandling.Ignore)] public bool Win;
        [JsonProperty("created")] public string Created;
        [JsonProperty("ended_date")] public string EndedDate;
        [JsonProperty("ended_reason")] public string EndedReason;
        [JsonProperty("expiration_date")] public string ExpirationDate;
        [JsonProperty("is_random")] public bool IsRandom;
        /// <summary>
        /// Kept as raw JObjects; only their type and crowns_reward keys are read, in
        /// OnDeserializedMethod.
        /// </summary>
        [JsonProperty("events")] public List<JObject> events;

        /// <summary>
        /// Filled only by OnDeserializedMethod, so Deserialize expects the object to have come
        /// through Json.NET deserialization.
        /// </summary>
        private Maybe<GameEndedEvent> gameEndedEvent;

        public GameSummaryResponse()
        {
        }

        private int MyScore => Myself.Crowns.Count;

        private int OpponentScore => OpponentPlayer.Crowns.Count;

        /// <summary>
        /// Any player number other than 1 is treated as player two, for both Myself and
        /// OpponentPlayer.
        /// </summary>
        private PlayerResponse Myself => MyPlayerNumber == 1 ? PlayerOne : PlayerTwo;

        private PlayerResponse OpponentPlayer => MyPlayerNumber == 1 ? PlayerTwo : PlayerOne;

        public GameSummary Deserialize()
        {
            var opponentDetails = DeserializeOpponentDetails(Opponent);
            var gameScore = new GameScore(MyScore, OpponentScore);
            // A missing ended_reason or ended_date gives an empty Maybe rather than a value.
            var gameOutcome = new GameOutcome(Win, EndedReason.ToMaybe().Select(GetEndReason), GetGameEnded(EndedDate));
            var roundSummary = new RoundSummary(RoundNumber, MyTurn);
            // With no GAME_ENDED event the reward falls back to the int default, 0.
            var crownsReward = gameEndedEvent.Select(e => e.crownsReward).OrElseDefault();

            return new GameSummary(Id, opponentDetails, gameScore, gameOutcome,
                roundSummary, Created.ToDateTime(), ExpirationDate.ToDateTime(),
                crownsReward, Language, IsPendingMyApproval(),
                IsPendingApprovalOfFriendOpponent(roundSummary), IsRandom
            );
        }

        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            // A null events list, or one with no GAME_ENDED entry, leaves this empty; when several
            // match, only the first is used.
            gameEndedEvent =
                events.ToMaybe().SelectMany(e =>
                    e.Where(IsGameEndedEvent()).FirstMaybe()
                )
                .Select(evt =>
                    new GameEndedEvent(
                        GetIntOrDefault(evt, "crowns_reward")
                    )
                );
        }

        private static Func<JObject, bool> IsGameEndedEvent()
        {
            return gameEvent => gameEvent.GetValue("type").Value<string>() == "GAME_ENDED";
        }

        /// <summary>
        /// Returns 0 when the key is absent, so a GAME_ENDED event without crowns_reward yields a
        /// reward of 0.
        /// </summary>
        private int GetIntOrDefault(JObject obj, string parameter)
        {
            int crownsReward = 0;
            var gameEndedReward = obj.GetValue(parameter);
            return gameEndedReward != null ? gameEndedReward.Value<int>() : crownsReward;
        }

        /// <summary>
        /// True for a pending, non-random game when it is not this player's turn.
        /// </summary>
        private bool IsPendingApprovalOfFriendOpponent(RoundSummary roundSummary)
        {
            return IsPendingApproval() && !IsRandom && !roundSummary.MyTurn;
        }
        
        /// <summary>
        /// All four conditions must hold: status PENDING_APPROVAL, sub-status
        /// P2_WAITING_FIRST_TURN, IsRandom false and MyTurn true gives true, and a random game
        /// never does.
        /// </summary>
        private bool IsPendingMyApproval()
        {
            return IsPendingApproval() && IsWaitingFirstPlayOfPlayerTwo() && !IsRandom && MyTurn;
        }

        private bool IsPendingApproval()
        {
            return GameStatus == "PENDING_APPROVAL";
        }
        
        private bool IsWaitingFirstPlayOfPlayerTwo()
        {
            return GameSubStatus == "P2_WAITING_FIRST_TURN";
        }

        /// <summary>
        /// A null opponent yields null details, and an opponent without a user profile yields
        /// details built with a null profile.
        /// </summary>
        private static OpponentDetails DeserializeOpponentDetails(OpponentResponse opponent)
        {
            if (opponent == null)
            {
                return null;
            }

            return opponent.GetUserProfile().SelectOrElse(
                profile => new OpponentDetails(profile),
                () => new OpponentDetails(null)
            );
        }

        private static EndReason GetEndReason(string value)
        {
            return EnumEx.ToEnum(value, EndReason.NORMAL);
        }

        private static Maybe<DateTime> GetGameEnded(string dateTime)
        {
            return dateTime.ToMaybe().Select(DateTimeEx.ToDateTime);
        }
    }
}
