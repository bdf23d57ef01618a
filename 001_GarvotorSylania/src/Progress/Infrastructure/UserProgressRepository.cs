/*
 * Keeps the latest UserProgress in memory only, starting as Maybe Nothing. Each Save replaces the
 * previous value, and Get returns whatever was saved last.
 */
using Garvotor.Sylania.Progress.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Infrastructure
{
    public class UserProgressRepository
    {
        private Maybe<UserProgress> userProgress;

        public UserProgressRepository()
        {
            userProgress = Maybe<UserProgress>.Nothing;
        }

        public virtual Maybe<UserProgress> Get()
        {
            return userProgress;
        }

        public virtual void Save(UserProgress userProgress)
        {
            this.userProgress = userProgress.ToMaybe();
        }
    }
}
