/*
 * Immutable record of one guess, identified by battle id, match mode, category, language and
 * question id. PendingGuessPersistible converts it to and from a JSON form, so a repository can
 * keep it in PlayerPrefs.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public class PendingGuess
    {
        public PendingGuess(long battleId, BattleMatchMode battleMatchMode, Category category, string language, long questionId)
        {
            this.BattleId = battleId;
            this.BattleMatchMode = battleMatchMode;
            this.Category = category;
            this.Language = language;
            QuestionId = questionId;
        }

        public BattleMatchMode BattleMatchMode { get; private set; }
        public Category Category { get; private set; }
        public string Language { get; private set; }
        public long QuestionId { get; private set; }
        public long BattleId { get; private set; }
    }
}
