/*
 * Holds one UserProgress in memory. Get wraps it in a Maybe, which is empty before Set, after
 * Clear, or after Set with null.
 */
using Garvotor.Sylania.Progress.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Presentation.Widget
{
    public class LocalProgressRepository
    {
        private UserProgress progress;

        public LocalProgressRepository() { }

        public virtual Maybe<UserProgress> Get()
        {
            return progress.ToMaybe();
        }

        public virtual void Set(UserProgress userProgress)
        {
            progress = userProgress;
        }

        public void Clear()
        {
            progress = null;
        }
    }
}
