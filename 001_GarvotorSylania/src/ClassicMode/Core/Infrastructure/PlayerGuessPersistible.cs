/*
 * Maps a PlayerGuess domain message to and from a flat form whose public fields Newtonsoft.Json
 * writes under fixed keys. The PlayerGuess constructor copies each field, turning the question
 * into a QuestionPersitible and the power-up collection into a plain item list. ToPlayerGuess
 * reverses this through PlayerGuess.Guess. The empty constructor gives Newtonsoft an instance to
 * fill when reading JSON.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure
{
    public class PlayerGuessPersistible
    {
        [JsonProperty("gameId")]
        public long GameId;
        [JsonProperty("questionId")]
        public long QuestionId;
        [JsonProperty("question")]
        public QuestionPersitible Question;
        [JsonProperty("category")]
        public global::Garvotor.Sylania.Shared.Core.Domain.Category Category;
        [JsonProperty("answerIndex")]
        public int AnswerIndex;
        [JsonProperty("stepType")]
        public string StepType;
        [JsonProperty("powerUpsItems")]
        public List<PowerUpItem> PowerUps;
        [JsonProperty("is_another_chance")]
        public bool IsAnotherChance;

        public PlayerGuessPersistible()
        {
        }

        public PlayerGuessPersistible(PlayerGuess playerGuess)
        {
            GameId = playerGuess.GameId;
            QuestionId = playerGuess.QuestionId;
            // A guess without a question keeps Question null here, and ToPlayerGuess turns that
            // null back into a null question.
            Question = (playerGuess.Question != null ? QuestionPersitible.From(playerGuess.Question) : null);
            Category = playerGuess.Category;
            AnswerIndex = playerGuess.AnswerIndex;
            StepType = playerGuess.StepType;
            PowerUps = playerGuess.PowerUps.GetItems();
            IsAnotherChance = playerGuess.AnotherChance;
        }

        public PlayerGuess ToPlayerGuess()
        {
            // JSON with no "powerUpsItems" key leaves PowerUps null, so the field is replaced with
            // an empty list before a PowerUpsCollection is built from it.
            if (PowerUps == null)
            {
                PowerUps = new List<PowerUpItem>();
            }
            return PlayerGuess.Guess(GameId, QuestionId, (Question != null ? Question.ToQuestion() : null), Category, AnswerIndex, new PowerUpsCollection(PowerUps), StepType, IsAnotherChance);
        }
    }
}
