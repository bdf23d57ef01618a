using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.StreaksMode.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.StreaksMode.Infrastructure
{
    /// <summary>
    /// A streaks game as the server sends it: the stage's goal, the streak so far and the
    /// questions of the round.
    /// </summary>
    public class StreaksGameResponse
    {
        [JsonProperty("goal")]
        public int Goal;

        [JsonProperty("streak")]
        public int Streak;

        [JsonProperty("questions")]
        public List<StreaksQuestionResponse> Questions;

        public static StreaksGameResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<StreaksGameResponse>(json);
        }

        public StreaksModeGame ToGame()
        {
            return new StreaksModeGame(Goal, Streak, Questions.Select(question => question.ToQuestion()));
        }
    }

    /// <summary>
    /// One question of a streaks round; the category travels as its name and the right answer as
    /// its index.
    /// </summary>
    public class StreaksQuestionResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("text")]
        public string Text;

        [JsonProperty("category")]
        public string Category;

        [JsonProperty("answers")]
        public List<string> Answers;

        [JsonProperty("correct")]
        public int Correct;

        public Question ToQuestion()
        {
            return new Question(Id, Text, Answers, (AnswerOrdinal) Correct,
                Category.ToEnum(global::Garvotor.Sylania.Shared.Core.Domain.Category.History), QuestionType.Normal,
                new Dictionary<string, string>());
        }
    }

    /// <summary>
    /// The state of the stage after a game's guesses: won, in progress or lost, with the
    /// challenge and the game to go on with when the server sends them.
    /// </summary>
    public class StageStateResponse
    {
        [JsonProperty("status")]
        public string Status;

        [JsonProperty("challenge")]
        public ChallengeResponse Challenge;

        [JsonProperty("game")]
        public StreaksGameResponse Game;

        [JsonProperty("stage_unlocked")]
        public bool StageUnlocked;

        public static StageStateResponse Deserialize(string json)
        {
            return JsonConvert.DeserializeObject<StageStateResponse>(json);
        }

        public StageState ToStageState()
        {
            var challenge = Challenge == null ? Maybe<Challenge>.Nothing : Challenge.ToChallenge().ToMaybe();
            var game = Game == null ? Maybe<StreaksModeGame>.Nothing : Game.ToGame().ToMaybe();
            return new StageState(Status.ToEnum(StageStatus.Lost), challenge, game, StageUnlocked);
        }
    }
}
