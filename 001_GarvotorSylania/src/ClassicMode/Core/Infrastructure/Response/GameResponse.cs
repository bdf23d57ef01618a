/*
 * Models a classic-mode game as read from JSON with Newtonsoft, and turns it into domain objects
 * for callers. After JsonConvert fills the fields, the OnDeserialized hook scans the raw events
 * for a GAME_ENDED entry and keeps its crown reward. GetGameAdvanced, GetGameInMyTurn and
 * GetGameSummary all read the game from the caller's side: Myself and OpponentPlayer pick
 * PlayerOne or PlayerTwo from MyPlayerNumber. GetStep reads only the first spin and builds
 * question groups from it, swapping in the backup question for images when media is not allowed.
 * NotInMyTurnException is thrown when a turn is requested but no spin is pending.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.ClassicMode.Core.Domain;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Infrastructure.Response;
using Functional.Maybe;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    public class GameResponse
    {
        [JsonProperty("id")] public long Id;
        [JsonProperty("language")] public string Language;        
        [JsonProperty("type")] public string Type;
        [JsonProperty("opponent")] public OpponentResponse Opponent;
        [JsonProperty("spins_data")] public SpinCollectionResponse Spins;
        [JsonProperty("my_turn")] public bool MyTurn;
        /// <summary>
        /// Populate with DefaultValue(true) makes a missing key read as true, so a payload without
        /// it counts as playable; otherwise the field would be false and GetGameInMyTurn would
        /// report NotEnoughLives whenever lives are enabled.
        /// </summary>
        [JsonProperty("enough_lives_to_play", DefaultValueHandling = DefaultValueHandling.Populate)]
        [DefaultValue(true)]
        public bool EnoughLivesToPlay;
        [JsonProperty("game_status")] public string GameStatus;
        [JsonProperty("sub_status")] public string GameSubStatus;
        [JsonProperty("round_number")] public int RoundNumber;
        [JsonProperty("my_player_number")] public int MyPlayerNumber;
        [JsonProperty("player_one")] public PlayerResponse PlayerOne;
        [JsonProperty("player_two")] public PlayerResponse PlayerTwo;
        /// <summary>
        /// With Ignore, a JSON null for "win" is skipped instead of being assigned, so Win stays
        /// false.
        /// </summary>
        [JsonProperty("win", NullValueHandling = NullValueHandling.Ignore)] public bool Win;
        [JsonProperty("created")] public string Created;
        [JsonProperty("ended_date")] public string EndedDate;
        [JsonProperty("ended_reason")] public string EndedReason;
        [JsonProperty("expiration_date")] public string ExpirationDate;
        [JsonProperty("is_random")] public bool IsRandom;
        [JsonProperty("events")] public List<JObject> events;
        [JsonProperty("crown_limit_reached")] public CrownLimitReachedResponse crownLimitReached;

        /// <summary>
        /// Not filled from a JSON key of its own: OnDeserializedMethod sets it, and it is Nothing
        /// when events is absent or holds no GAME_ENDED entry.
        /// </summary>
        public Maybe<GameEndedEvent> GameEndedEvent;

        private int MyScore => Myself.Crowns.Count;
        private int OpponentScore => OpponentPlayer.Crowns.Count;

        /// <summary>
        /// Any MyPlayerNumber other than 1 maps to PlayerTwo, e.g. 2 gives Myself = PlayerTwo and
        /// OpponentPlayer = PlayerOne.
        /// </summary>
        private PlayerResponse Myself => MyPlayerNumber == 1 ? PlayerOne : PlayerTwo;
        private PlayerResponse OpponentPlayer => MyPlayerNumber == 1 ? PlayerTwo : PlayerOne;
        
        private static Func<JObject, bool> IsGameEndedEvent()
        {
            // The match is an exact, case-sensitive string comparison on the event's "type" value.
            return gameEvent => gameEvent.GetValue("type").Value<string>() == "GAME_ENDED";
        }

        /// <summary>
        /// Runs after deserialization, so events is populated by then; a null list becomes Nothing
        /// through ToMaybe, and only the first matching event is used.
        /// </summary>
        [OnDeserialized]
        internal void OnDeserializedMethod(StreamingContext context)
        {
            GameEndedEvent = events.ToMaybe()
                .SelectMany(e => e.Where(IsGameEndedEvent()).FirstMaybe())
                .Select(evt => new GameEndedEvent(GetIntOrDefault(evt, "crowns_reward")));
        }   

        /// <summary>
        /// A missing property yields 0, so a GAME_ENDED event without crowns_reward gives a reward
        /// of 0.
        /// </summary>
        private int GetIntOrDefault(JObject obj, string parameter) {
            var defaultValue = 0;
            var eventProperty = obj.GetValue(parameter);
            return eventProperty != null ? eventProperty.Value<int>() : defaultValue;
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so any Type other than "NORMAL" is a duel; a NORMAL
        /// game counts only when there is exactly one spin and its type is "DUEL".
        /// </summary>
        public bool IsADuel => Type != "NORMAL" || Spins != null && Spins.Spins.Count == 1 && Spins.Spins[0].Type == "DUEL";

        public static GameResponse Deserialize(string json)
        {
            var response = JsonConvert.DeserializeObject<GameResponse>(json);

            return response;
        }

        /// <summary>
        /// The checks run in a fixed order: a win is reported even when MyTurn is false, and the
        /// first-turn third-character case is checked before the not-my-turn case would hide it.
        /// crownLimitReached is read before any branch, so it must be present in every response.
        /// </summary>
        public GameAdvanced GetGameAdvanced(Category category, string stepType, bool allowMedia)
        {
            var gameState = GetGameState();
            var limitCrownReached = crownLimitReached.reached;

            if (Win)
            {
                var gameSummary = GetGameSummary();

                var duration = GetDurationTime(Created, EndedDate);

                return GameAdvanced.MyselfWonGame(gameSummary, category, duration, limitCrownReached);
            }

            if (WonThirdCharacterInFirstTurn)
            {
                return GameAdvanced.MyselfWonThirdCharacterInFirstTurn(gameState, category, limitCrownReached);
            }

            // Past a win or a first-turn third crown, a turn that has left the caller returns only
            // the crown-limit flag, with no state or step.
            if (!MyTurn)
            {
                return GameAdvanced.MyselfGuessedUnsuccessfully(limitCrownReached);
            }

            if (stepType == "CROWN")
            {
                return GameAdvanced.MyselfWonCharacter(gameState, GetStep(allowMedia), category, limitCrownReached);
            }

            return GameAdvanced.MyselfAdvances(gameState, GetStep(allowMedia), limitCrownReached);
        }

        /// <summary>
        /// Whether it is the caller's turn is judged by pending spins, not by the MyTurn field. The
        /// lives flag is checked only when isLivesEnabled is true, and both results carry the same
        /// state and step.
        /// </summary>
        public GameInMyTurn GetGameInMyTurn(bool isLivesEnabled, bool allowMedia)
        {
            if (IsNotInMyTurn())
            {
                throw new NotInMyTurnException();
            }

            var isPlayable = !isLivesEnabled || HasEnoughLivesToPlay();
            return isPlayable ?
                GameInMyTurn.Playable(GetGameState(), GetStep(allowMedia)) :
                GameInMyTurn.NotEnoughLives(GetGameState(), GetStep(allowMedia));
        }

        private bool IsNotInMyTurn()
        {
            // A null Spins, a null list or an empty list all count as not in turn.
            var mustSpinToStartTheTurn = Spins != null && Spins.Spins != null && Spins.Spins.Count > 0;
            return !mustSpinToStartTheTurn;
        }

        public GameState GetGameState()
        {
            // A null Opponent gives null opponent details.
            var opponentDetails = DeserializeOpponentDetails(Opponent);

            var myCharacters = GetCharactersFrom(Myself);
            var opponentCharacters = GetCharactersFrom(OpponentPlayer);
            var myCharges = Myself.Charges;

            return new GameState(Id, opponentDetails, myCharacters, opponentCharacters, myCharges, RoundNumber, Language);
        }

        /// <summary>
        /// Only the first spin is read. A NORMAL spin uses its first question entry; a CROWN spin
        /// builds one group per entry, keyed by each group's default question category, so two
        /// entries with the same category make ToDictionary throw. Any other spin type, such as
        /// DUEL, returns null.
        /// </summary>
        public Step GetStep(bool allowMedia)
        {
            var spin = Spins.Spins[0];

            if (spin.Type == "NORMAL")
            {
                StepQuestionsResponse step = spin.Questions[0];
                QuestionGroup questionGroup = CreateQuestionGroupFrom(step, spin.SecondChanceAvailable, allowMedia);
                return Step.Normal(questionGroup);
            }

            if (spin.Type == "CROWN")
            {
                var questions = spin.Questions
                    .Select(stepQuestionsResponse => CreateQuestionGroupFrom(stepQuestionsResponse, spin.SecondChanceAvailable, allowMedia))
                    .ToDictionary(questionGroup => questionGroup.DefaultQuestion.Category);

                return Step.Crown(questions);
            }

            return null;
        }

        private QuestionGroup CreateQuestionGroupFrom(StepQuestionsResponse stepQuestionsResponse, bool isSecondChanceAvailable, bool allowMedia)
        { 
            QuestionResponse originalQuestion = stepQuestionsResponse.Question;
            var backUpQuestion = Maybe<Question>.Nothing;
            // For image questions, allowMedia keeps the image as the main question and the backup
            // as an alternative. Without media, the backup replaces it and no alternative is kept.
            // Backups of non-image questions are ignored.
            if (originalQuestion.MediaType == "IMAGE")
            {
                if (allowMedia)
                {
                    backUpQuestion = CreateQuestionFrom(stepQuestionsResponse.BackUpQuestion).ToMaybe();
                }
                else
                {
                    originalQuestion = stepQuestionsResponse.BackUpQuestion;
                }
            }
            var question = CreateQuestionFrom(originalQuestion);
            var powerUpQuestion = CreateQuestionFrom(stepQuestionsResponse.PowerUpQuestion);
            // The power-up question is always built, but the second-chance question is built only
            // when the spin marks it available.
            var secondChanceAvailable = isSecondChanceAvailable ? CreateQuestionFrom(stepQuestionsResponse.SecondChanceQuestion).ToMaybe() : Maybe<Question>.Nothing;
      
            return new QuestionGroup(question, powerUpQuestion, secondChanceAvailable, backUpQuestion);
        }      

        private static Question CreateQuestionFrom(QuestionResponse questionResponse)
        {
            // Unrecognised category or media type strings fall back to the first category and
            // Normal (text) instead of failing.
            var category = questionResponse.Category.ToEnum<Category>();
            var questionType = questionResponse.MediaType.ToEnum(QuestionType.Normal);
            var correctAnswer = questionResponse.CorrectAnswer.ToAnswerOrdinal();
            var media = questionResponse.Media.ToMaybe();
            // Each available resolution code maps to its generated URL; a question without media
            // gets an empty dictionary.
            var mediaUrls = media
                             .Select(response => response.AvailableResolutions
                                        .Select(resolutionCode => resolutionCode)
                                        .ToDictionary(resolutionCodeKey => resolutionCodeKey,
                                                      resolutionCode => GenerateUrl(resolutionCode, response)))
                             .OrElse(new Dictionary<string, string>());

            return new Question(questionResponse.Id, questionResponse.Text, questionResponse.Answers, correctAnswer, category, questionType, mediaUrls);
        }

        private static string GenerateUrl(string resolution, MediaResponse mediaResponse)
        {
            // E.g. BaseUrl "host.stg/q1", resolution "hd" and format "png" give
            // "host.stg/q1_hd.png", and removing ".stg" leaves "host/q1_hd.png". The removal
            // applies to every occurrence in the whole URL.
            var url = mediaResponse.BaseUrl + "_" + resolution + "." + mediaResponse.Format;
            return url.Replace(".stg", String.Empty);
        }

        /// <summary>
        /// The score counts each side's crowns. A null EndedReason gives no end reason, and
        /// EndedReason.NORMAL is passed as the fallback for other values. The crown prize comes
        /// from the GAME_ENDED event or the default 0. Created and ExpirationDate are converted
        /// without a null check.
        /// </summary>
        public GameSummary GetGameSummary()
        {
            var opponentDetails = DeserializeOpponentDetails(Opponent);
            var score = new GameScore(MyScore, OpponentScore);
            var outcome = new GameOutcome(
                Win, 
                EndedReason.ToMaybe().Select(GetEndReason), 
                GetGameEnded(EndedDate)
                );
            var roundSummary = new RoundSummary(RoundNumber, MyTurn);
            var crownsPrize = this.GameEndedEvent
                .Select(e => e.crownsReward)
                .OrElseDefault();
            return new GameSummary(Id, opponentDetails, score, outcome, roundSummary, Created.ToDateTime(), ExpirationDate.ToDateTime(), crownsPrize, Language, IsPendingMyApproval(), IsPendingApprovalOfFriendOpponent(roundSummary), IsRandom);
        }

        /// <summary>
        /// A friend game counts as waiting on the opponent's approval while the status is
        /// PENDING_APPROVAL and the turn is not the caller's.
        /// </summary>
        private bool IsPendingApprovalOfFriendOpponent(RoundSummary roundSummary)
        {
            return IsPendingApproval() && !IsRandom && !roundSummary.MyTurn;
        }

        private bool IsPendingMyApproval()
        {
            // The caller's own approval also needs the P2_WAITING_FIRST_TURN sub-status and the
            // turn; random games never count for either check.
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

        private bool HasEnoughLivesToPlay()
        {
            return EnoughLivesToPlay;
        }

        /// <summary>
        /// True only for player one in round 1, after the turn has passed, with exactly 3 crowns.
        /// </summary>
        private bool WonThirdCharacterInFirstTurn => !MyTurn && RoundNumber == 1 && MyPlayerNumber == 1 && PlayerOne.Crowns.Count == 3;

        /// <summary>
        /// E.g. a game created at 10:00 and ended at 10:45 lasts 45 minutes; it is used only on the
        /// win path, where EndedDate is expected.
        /// </summary>
        private static TimeSpan GetDurationTime(string creation, string endedDate)
        {
            return endedDate.ToDateTime() - creation.ToDateTime();
        }

        private static List<Category> GetCharactersFrom(PlayerResponse player)
        {
            // Each crown string becomes a Category, keeping the order of the Crowns list.
            return player.Crowns.Select(category => category.ToEnum<Category>()).ToList();
        }

        private static OpponentDetails DeserializeOpponentDetails(OpponentResponse opponent)
        {
            if (opponent == null)
            {
                return null;
            }

            // An opponent without a user profile still gets an OpponentDetails, built with null,
            // rather than null itself.
            return opponent.GetUserProfile().SelectOrElse(profile => new OpponentDetails(profile),
                () => new OpponentDetails(null));
        }

        private static EndReason GetEndReason(string value)
        {
            return value.ToEnum(EndReason.NORMAL);
        }

        private static Maybe<DateTime> GetGameEnded(string dateTime)
        {
            return
                dateTime.ToMaybe()
                    .Select(DateTimeEx.ToDateTime);
        }
    }

}

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Response
{
    /// <summary>
    /// Thrown by GetGameInMyTurn when the response has no pending spin.
    /// </summary>
    public class NotInMyTurnException : Exception
    {
        public NotInMyTurnException()
        {
        }
    }
}
