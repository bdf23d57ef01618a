/*
 * Answers whether the bingo was accessed by loading its accessed state from the repository and
 * asking that state.
 */
namespace Garvotor.Sylania.Bingo.Core.Actions
{
    using Repositories;

    public class WasAccessed
    {
        private readonly BingoAccessedRepository repository;

        public WasAccessed()
        {
        }

        internal WasAccessed(BingoAccessedRepository repository)
        {
            this.repository = repository;
        }

        /// <summary>
        /// Nothing is saved here, unlike MarkAsAccessed.Execute.
        /// </summary>
        internal virtual bool Execute()
        {
            var bingoAccessed = repository.WasAccessed();
            return bingoAccessed.WereAccessed();
        }
    }
}
