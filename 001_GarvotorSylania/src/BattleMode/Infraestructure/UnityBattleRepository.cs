/*
 * Stores at most one battle, as JSON of its persistible form under a single PlayerPrefs key. Put
 * overwrites the stored battle.
 */
using Garvotor.Sylania.BattleMode.Core.Domain;
using Functional.Maybe;
using Newtonsoft.Json;
using UnityEngine;

namespace Garvotor.Sylania.BattleMode.Infraestructure
{
    public class UnityBattleRepository : BattleRepository
    {
        private const string Key = "current_battle";

        public Maybe<BattleGame> Get()
        {
            // A missing key, which is also the state after Clear, returns Nothing without parsing
            // anything.
            if (!PlayerPrefs.HasKey(Key)) return Maybe<BattleGame>.Nothing;
            var stringBattle = PlayerPrefs.GetString(Key);
            BattleGamePersistible persistible = JsonConvert.DeserializeObject<BattleGamePersistible>(stringBattle);
            return persistible.ToGame().ToMaybe();
        }

        public void Put(BattleGame battle)
        {
            var persistible = BattleGamePersistible.From(battle);
            PlayerPrefs.SetString(Key, JsonConvert.SerializeObject(persistible));
        }

        public void Clear()
        {
            PlayerPrefs.DeleteKey(Key);
        }
    }
}
