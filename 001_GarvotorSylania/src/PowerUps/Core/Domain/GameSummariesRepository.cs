/*
 * Keeps the latest game summaries in memory, keyed by game id, and remembers when they were last
 * saved. IsUpdated treats data saved within 30 seconds as current.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Functional.Maybe;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public class GameSummariesRepository
    {
        private const int TTL = 30;
        private Map<long, GameSummary> summaries = Map.Empty<long, GameSummary>();
        /// <summary>
        /// This starts at construction time, so a new, empty repository reports itself as updated
        /// for its first 30 seconds.
        /// </summary>
        private DateTime lastUpdateTime = DateTime.UtcNow;

        public virtual Maybe<GameSummary> Find(long gameId)
        {
            return summaries.Get(gameId);
        }

        public virtual HashSet<long> GetInMyTurn()
        {
            return new HashSet<long>(summaries.Keys().Where(gameId => summaries[gameId].IsInMyTurn()));
        }

        public virtual List<GameSummary> GetAll()
        {
            return summaries.Values();
        }

        public virtual void Save(List<GameSummary> games)
        {
            lastUpdateTime = DateTime.UtcNow;
            // Save replaces the whole map rather than merging. ToDictionary throws if two
            // summaries share an Id.
            summaries = games.ToDictionary(game => game.Id).ToMap();
        }

        public virtual bool IsUpdated()
        {
            var updatedSeconds = (DateTime.UtcNow - lastUpdateTime).TotalSeconds;
            // For example, data saved 30 seconds ago counts as updated, while data saved 31
            // seconds ago does not.
            return updatedSeconds <= TTL;
        }
    }
}
