/*
 * Keeps at most one BattleGame per BattleMatchMode in a dictionary owned by this instance. Put
 * replaces any battle already stored for that battle's mode, Get returns Nothing for a mode with
 * nothing stored, and Clear drops the entry.
 */
using System.Collections.Generic;
using Garvotor.Sylania.BattleMode.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.BattleMode.Core.Domain
{
    public class InMemoryBattleRepository : BattleRepository
    {
        private readonly Dictionary<BattleMatchMode, BattleGame> battles = new Dictionary<BattleMatchMode, BattleGame>();

        public Maybe<BattleGame> Get(BattleMatchMode battleMatchMode)
        {
            if (!battles.ContainsKey(battleMatchMode)) return Maybe<BattleGame>.Nothing;
            return battles[battleMatchMode].ToMaybe();
        }

        public void Put(BattleGame battle)
        {
            battles[battle.BattleMatchMode] = battle;
        }

        public void Clear(BattleMatchMode battleMatchMode)
        {
            battles.Remove(battleMatchMode);
        }
    }
}
