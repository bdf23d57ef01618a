/*
 * Converts battle-mode domain objects to and from classes that Newtonsoft.Json reads and writes.
 * Each class pairs a static From, which fills its JSON fields from a domain object through a
 * private constructor, with a To... method that rebuilds the domain object; the public
 * parameterless constructors are the ones the deserializer uses. Conversions nest:
 * QuestionsResponse delegates to QuestionResponse, and TeamProgressResponse to
 * PlayerProgressResponse and then to PlayerScoreResponse. Categories travel as enum names in
 * strings and are parsed back with an Entertainment fallback. CrownRewardResponse converts in the
 * outward direction only.
 */
using Garvotor.Sylania.BattleMode.Infraestructure.Response;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure.Response;
using Garvotor.Utilities;
using Functional.Maybe;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UniRx;
using Question = Garvotor.Sylania.Questions.Core.Domain.Question;
using QuestionType = Garvotor.Sylania.Questions.Core.Domain.QuestionType;

namespace Garvotor.Sylania.BattleMode.Infraestructure.Response
{
    public class QuestionsResponse
    {
        [JsonProperty("questions")]
        public List<QuestionResponse> Questions;

        public QuestionsResponse() { }

        private QuestionsResponse(List<Question> questions)
        {
            // Each domain question goes through QuestionResponse.From; a null list makes LINQ's
            // Select throw ArgumentNullException.
            Questions = questions.Select(QuestionResponse.From).ToList();
        }

        public List<Question> ToQuestions()
        {
            // Questions stays null if the payload has no "questions" key, and then Select throws
            // here.
            return Questions.Select(response => response.ToBattleQuestion()).ToList();
        }

        public static QuestionsResponse From(List<Question> questions)
        {
            return new QuestionsResponse(questions);
        }
    }

    public class QuestionResponse
    {
        [JsonProperty("id")]
        public long Id;

        [JsonProperty("text")]
        public String Text;

        [JsonProperty("category")]
        public String Category;

        [JsonProperty("answers")]
        public List<String> Answers;

        /// <summary>
        /// Holds the index form of the correct answer: From converts with AnswerMethods.ToIndex and
        /// ToBattleQuestion converts back with ToAnswerOrdinal, so a round trip keeps the same
        /// answer only if those two helpers invert each other.
        /// </summary>
        [JsonProperty("correct")]
        public int Correct;

        public QuestionResponse() { }
        private QuestionResponse(long id, String text, Category category, List<String> answers, int correct)
        {
            Id = id;
            Text = text;
            // The enum is stored by name, so Category.Entertainment is sent as "Entertainment",
            // the same text ToEnum parses on the way back.
            Category = category.ToString();
            Answers = answers;
            Correct = correct;
        }

        public Question ToBattleQuestion()
        {
            // A category name that doesn't parse falls back to Entertainment, so an unknown server category
            // never fails deserialization.
            var category = Category.ToEnum(Garvotor.Sylania.Shared.Core.Domain.Category.Entertainment);
            // Every question read from here is built as a text question with an empty extra-data
            // dictionary, whatever the server sent.
            return new Question(Id, Text, Answers, AnswerMethods.ToAnswerOrdinal(Correct), category, QuestionType.Normal, new Dictionary<string, string>());
        }

        public static QuestionResponse From(Question question)
        {
            // The domain Statement goes into the "text" field.
            return new QuestionResponse(question.Id, question.Statement, question.Category, question.Answers, AnswerMethods.ToIndex(question.CorrectAnswer));
        }
    }

    public class TeamProgressResponse
    {
        [JsonProperty("team_id")]
        public String TeamId;

        [JsonProperty("players_progress")]
        public List<PlayerProgressResponse> PlayerProgress;

        [JsonProperty("categories_won")]
        public int CategoriesWon;

        [JsonProperty("questions_guessed")]
        public int QuestionsGuessed;

        public TeamProgressResponse() { }

        private TeamProgressResponse(String teamId, List<PlayerProgressResponse> playerProgress, int categoriesWon, int questionsWon)
        {
            TeamId = teamId;
            PlayerProgress = playerProgress;
            CategoriesWon = categoriesWon;
            // The questionsWon parameter is what fills QuestionsGuessed.
            QuestionsGuessed = questionsWon;
        }

        public static TeamProgressResponse From(Garvotor.Sylania.BattleMode.Core.Domain.TeamProgress teamProgress)
        {
            return new TeamProgressResponse(teamProgress.TeamId, teamProgress.PlayersProgress.Select(PlayerProgressResponse.From).ToList(), teamProgress.CategoriesWon, teamProgress.QuestionsGuessed);
        }

        public Garvotor.Sylania.BattleMode.Core.Domain.TeamProgress ToTeamProgress()
        {
            // A payload without players_progress yields a placeholder with team id "0", no players
            // and zero counts instead of failing on the null list; TeamId and the counts sent in
            // that payload are dropped.
            if (PlayerProgress == null)
            {
                return new
                    Garvotor.Sylania.BattleMode.Core.Domain.TeamProgress("0", new List<Garvotor.Sylania.BattleMode.Core.Domain.PlayerProgress>(), 0, 0);
            }
            return new Garvotor.Sylania.BattleMode.Core.Domain.TeamProgress(TeamId, PlayerProgress.Select(response => response.ToPlayerProgress()).ToList(), CategoriesWon, QuestionsGuessed);
        }
    }

    public class PlayerProgressResponse
    {
        [JsonProperty("player")]
        public OpponentResponse Player;

        [JsonProperty("chances")]
        public int Chances;

        /// <summary>
        /// From never sets EloRating, so responses built from the domain carry 0, and a missing
        /// elo_rating reads as 0.
        /// </summary>
        [DefaultValue(0)]
        [JsonProperty("elo_rating")]
        public int EloRating;

        [JsonProperty("score_by_categories")]
        public List<PlayerScoreResponse> PlayerScore;

        /// <summary>
        /// With Populate, a missing current_streak_category is filled with "" instead of staying
        /// null, which ToPlayerProgress reads as no current category.
        /// </summary>
        [DefaultValue("")]
        [JsonProperty("current_streak_category", DefaultValueHandling = DefaultValueHandling.Populate)]
        public string CurrentCategory;

        public PlayerProgressResponse() { }

        private PlayerProgressResponse(OpponentResponse opponentResponse, int chances, List<PlayerScoreResponse> playerScore, Maybe<Category> currentCategory)
        {
            Player = opponentResponse;
            Chances = chances;
            PlayerScore = playerScore;
            // Nothing becomes the empty string, so "" is the wire form of no streak category.
            CurrentCategory = currentCategory.SelectOrElse(c => c.ToString(), () => string.Empty);
        }

        public static PlayerProgressResponse From(Garvotor.Sylania.BattleMode.Core.Domain.PlayerProgress playerProgress)
        {
            return new PlayerProgressResponse(OpponentResponse.From(playerProgress.Player), playerProgress.Chances, playerProgress.PlayerScore.Select(PlayerScoreResponse.From).ToList(), playerProgress.CurrentCategory);
        }

        public Garvotor.Sylania.BattleMode.Core.Domain.PlayerProgress ToPlayerProgress()
        {
            var progressCategory = Maybe<Category>.Nothing;
            // Only the empty string maps to Nothing; any other text is parsed, and a name that
            // doesn't match a Category turns into Entertainment, not Nothing.
            if (CurrentCategory != string.Empty) progressCategory = CurrentCategory.ToEnum(Category.Entertainment).ToMaybe();
            return new Garvotor.Sylania.BattleMode.Core.Domain.PlayerProgress(Player.GetUserProfile().Value, Chances, EloRating, PlayerScore.Select(response => response.ToPlayerScore()).ToList(), progressCategory);
        }
    }

    public class PlayerScoreResponse
    {
        [JsonProperty("category_id")]
        public string CategoryId;

        [JsonProperty("score")]
        public int Score;

        public PlayerScoreResponse() { }

        private PlayerScoreResponse(String categoryId, int score)
        {
            CategoryId = categoryId;
            Score = score;
        }
        public static PlayerScoreResponse From(Garvotor.Sylania.BattleMode.Core.Domain.PlayerScore playerScore)
        {
            return new PlayerScoreResponse(playerScore.CategoryId, playerScore.Score);
        }

        public Garvotor.Sylania.BattleMode.Core.Domain.PlayerScore ToPlayerScore()
        {
            return new Garvotor.Sylania.BattleMode.Core.Domain.PlayerScore(CategoryId, Score);
        }
    }

    public class CrownRewardResponse
    {
        /// <summary>
        /// Sent under "type" even though the field is named Crown.
        /// </summary>
        [JsonProperty("type")]
        public string Crown;

        [JsonProperty("quantity")]
        public int Amount;

        public CrownRewardResponse() { }

        private CrownRewardResponse(String crown, int amount)
        {
            Crown = crown;
            Amount = amount;
        }

        public static CrownRewardResponse From(Garvotor.Sylania.BattleMode.Core.Domain.BattleReward reward)
        {
            // The type is the Crowns currency name for every reward; only amount is taken from the
            // reward itself.
            return new CrownRewardResponse(Garvotor.Sylania.BattleMode.Core.Domain.BattleCurrency.Crowns.ToString(), reward.amount);
        }
    }
}
