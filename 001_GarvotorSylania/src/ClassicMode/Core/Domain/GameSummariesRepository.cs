/*
 * Caches the player's game summaries in memory by game id and reports whether they are fresh. Save
 * replaces the whole set and resets the clock; IsUpdated is true for up to 30 seconds after the
 * last Save, or after construction if Save has not run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Collections;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Functional.Maybe;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public class GameSummariesRepository
    {
        private Map<long, GameSummary> summaries = Map.Empty<long, GameSummary>();
        private DateTime lastUpdateTime = DateTime.UtcNow;
        private const int TTL = 30;
	
        public virtual Maybe<GameSummary> Find(long gameId)
        {
            return summaries.Get(gameId);
        }
    
        public virtual HashSet<long> GetInMyTurn()
        {
            // Filters the keys by each summary's IsInMyTurn and returns a new set.
            return new HashSet<long>(summaries.Keys().Where(gameId => summaries[gameId].IsInMyTurn()));
        }
    
        public virtual List<GameSummary> GetAll()
        {
            return summaries.Values();
        }
    
        public virtual void Save(List<GameSummary> games)
        {
            lastUpdateTime = DateTime.UtcNow;
            // ToDictionary throws on two games with the same Id, and then the old map stays in
            // place although the timestamp has already moved.
            summaries = games.ToDictionary(game => game.Id).ToMap();
        }

        public virtual bool IsUpdated()
        {
            double seconds = (DateTime.UtcNow - lastUpdateTime).TotalSeconds;
            // Compared in seconds: 30 seconds after the last save is still fresh, 31 is not.
            return seconds <= TTL;
        }
    }

     
}
