/*
 * JSON mirror of PendingGuess, whose public fields map to snake_case keys through JsonProperty.
 * From copies each value out of a PendingGuess and ToPendingGuess builds a new one, so a round
 * trip keeps battle id, mode, category, language and question id.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;
using Newtonsoft.Json;

namespace Garvotor.Sylania.BattleMode.Infraestructure.AntiCheat
{
    public class PendingGuessPersistible
    {
        /// <summary>
        /// Stored JSON is matched by these key names, so renaming a key would leave that field at
        /// its default when older data is read.
        /// </summary>
        [JsonProperty("battle_id")] public long BattleId;

        /// <summary>
        /// BattleMatchMode and Category are enums; without a string enum converter, Json.NET writes
        /// them as numbers, so reordering enum members would change what stored values mean.
        /// </summary>
        [JsonProperty("battle_match_mode")] public BattleMatchMode BattleMatchMode;

        [JsonProperty("guess_category")] public Category GuessCategory;

        [JsonProperty("language")] public string Language;

        [JsonProperty("question_id")] public long QuestionId;

        /// <summary>
        /// Json.NET uses this public parameterless constructor to create the object before it fills
        /// the fields during deserialization.
        /// </summary>
        public PendingGuessPersistible()
        {
        }

        private PendingGuessPersistible(long pendingGuessBattleId, BattleMatchMode pendingGuessBattleMatchMode,
            Category pendingGuessCategory, string pendingGuessLanguage, long pendingGuessQuestionId)
        {
            BattleId = pendingGuessBattleId;
            BattleMatchMode = pendingGuessBattleMatchMode;
            GuessCategory = pendingGuessCategory;
            Language = pendingGuessLanguage;
            QuestionId = pendingGuessQuestionId;
        }

        public static PendingGuessPersistible From(PendingGuess pendingGuess)
        {
            return new PendingGuessPersistible(pendingGuess.BattleId, pendingGuess.BattleMatchMode, pendingGuess.Category,
                pendingGuess.Language, pendingGuess.QuestionId);
        }

        public PendingGuess ToPendingGuess()
        {
            return new PendingGuess(BattleId, BattleMatchMode, GuessCategory, Language, QuestionId);
        }
    }
}
