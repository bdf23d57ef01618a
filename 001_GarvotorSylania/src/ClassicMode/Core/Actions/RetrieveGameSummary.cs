/*
 * Reads one game summary from the in-memory summaries repository by id, without calling the
 * gateway.
 */
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.Core.Actions
{
    public class RetrieveGameSummary
    {
        private readonly GameSummariesRepository gameSummariesRepository;

        public RetrieveGameSummary()
        {
        }

        public RetrieveGameSummary(GameSummariesRepository gameSummariesRepository)
        {
            this.gameSummariesRepository = gameSummariesRepository;
        }

        public virtual Maybe<GameSummary> Execute(long gameId)
        {
            // Returns an empty Maybe when no summary with this id was in the last saved list.
            return gameSummariesRepository.Find(gameId);
        }
    }
}
