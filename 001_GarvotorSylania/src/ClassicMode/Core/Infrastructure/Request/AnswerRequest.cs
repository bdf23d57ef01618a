/*
 * Builds the JSON body for one answered question from a PlayerGuess and an optional rating.
 * Category and power-ups are translated into fixed uppercase wire names, and any value outside the
 * handled set throws ArgumentException. An optional part that has nothing to send becomes null,
 * and because "vote" and "power_ups" ignore nulls, those keys are then left out of the JSON.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.ClassicMode.Core.Infrastructure.Request
{
    class AnswerRequest
    {
        [JsonProperty("id")]
        public long id;
        [JsonProperty("category")]
        public string category;
        [JsonProperty("answer")]
        public int answer;
        [JsonProperty("second_chance_question")]
        public bool secondChanceQuestion;
        [JsonProperty("is_another_chance")]
        public bool isAnotherChance;
        [JsonProperty("vote", NullValueHandling = NullValueHandling.Ignore)]
        public string vote;
        [JsonProperty("power_ups", NullValueHandling = NullValueHandling.Ignore)]
        public List<string> powerUps;

        /// <summary>
        /// The second-chance flag comes from the caller, while isAnotherChance is read from the
        /// guess itself.
        /// </summary>
        public static AnswerRequest CreateFromGuessAndRate(PlayerGuess guess, bool isSecondChanceQuestion, QuestionRate rate = QuestionRate.Neutral)
        {

            // The rate's enum name is uppercased, so Neutral becomes "NEUTRAL" and is sent as
            // null, which omits "vote". Any other rate is sent as its uppercased name.
            string jsonRate = rate.ToString().ToUpper();
            return new AnswerRequest()
            {
                answer = guess.AnswerIndex,
                category = GetCategoryName(guess.Category),
                id = guess.QuestionId,
                powerUps = GetPowerUps(guess),
                vote = jsonRate == "NEUTRAL" ? null : jsonRate,
                secondChanceQuestion = isSecondChanceQuestion,
                isAnotherChance = guess.IsAnotherChance()
            };
        }

        private static List<string> GetPowerUps(PlayerGuess guess)
        {
            List<PowerUp> powerUps = guess.PowerUps.GetPowerUps();
            // An empty power-up list yields null rather than an empty array, so "power_ups" is
            // omitted from the JSON.
            return powerUps.Any() ? powerUps.Select(GetPowerUpName).ToList() : null;
        }

        private static string GetPowerUpName(PowerUp powerUp)
        {
            switch (powerUp)
            {
                case PowerUp.Bomb: return "BOMB";
                // The wire names do not follow the enum names: DoubleGuess is sent as
                // "DOUBLE_CHANCE" and Skip as "SWAP_QUESTION".
                case PowerUp.DoubleGuess: return "DOUBLE_CHANCE";
                case PowerUp.Skip: return "SWAP_QUESTION";
                case PowerUp.ExtraTime: return "EXTRA_TIME";
                default: { throw new ArgumentException("Unhandled powerUp: " + powerUp); }
            }
        }


        private static string GetCategoryName(Category category)
        {
            // Each of the six handled categories maps to its uppercase name; any other value
            // throws before the request is built.
            switch (category)
            {
                case Category.History: return "HISTORY";
                case Category.Geography: return "GEOGRAPHY";
                case Category.Arts: return "ARTS";
                case Category.Sports: return "SPORTS";
                case Category.Entertainment: return "ENTERTAINMENT";
                case Category.Science: return "SCIENCE";
                default: { throw new ArgumentException("Unhandled category: " + category); }
            }
        }
    }
}
