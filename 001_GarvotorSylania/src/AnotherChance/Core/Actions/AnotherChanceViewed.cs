/*
 * Records that the another-chance offer has been viewed by calling Set on the views repository; it
 * takes no input, and the protected constructor leaves the repository null.
 */
using Garvotor.Sylania.AnotherChance.Core.Domain;

namespace Garvotor.Sylania.AnotherChance.Core.Actions
{
    public class AnotherChanceViewed
    {
        private readonly AnotherChanceViewsRepository anotherChanceViewsRepository;
        
        protected AnotherChanceViewed()
        { }

        public AnotherChanceViewed(AnotherChanceViewsRepository anotherChanceViewsRepository)
        {
            this.anotherChanceViewsRepository = anotherChanceViewsRepository;
        }

        public virtual void Execute()
        {
            anotherChanceViewsRepository.Set();
        }
    }
}
