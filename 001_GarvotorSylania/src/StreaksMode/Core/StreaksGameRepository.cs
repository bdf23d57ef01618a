/*
 * Keeps one StreaksModeGame in memory: Put replaces it and Get returns it, which is null before
 * the first Put.
 */
using Garvotor.Sylania.StreaksMode.Core.Domain;

namespace Garvotor.Sylania.StreaksMode.Core
{

    public class StreaksGameRepository
    {
        private StreaksModeGame game;

        public StreaksGameRepository()
        { }

        public virtual void Put(StreaksModeGame game)
        {
            this.game = game;
        }

        public virtual StreaksModeGame Get()
        {
            return game;
        }
    }
}
