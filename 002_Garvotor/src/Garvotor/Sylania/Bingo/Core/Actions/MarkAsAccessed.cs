/*
 * Marks the bingo as accessed by loading its accessed state from the repository, asking that state
 * to mark itself, and saving the result back.
 */
namespace Garvotor.Sylania.Bingo.Core.Actions
{
    using Repositories;
    
    public class MarkAsAccessed
    {
        private readonly BingoAccessedRepository repository;

        protected MarkAsAccessed()
        {
        }

        internal MarkAsAccessed(BingoAccessedRepository repository)
        {
            this.repository = repository;
        }

        internal virtual void Execute()
        {
            var bingoAccessed = repository.WasAccessed();
            // The value returned here, not the one loaded, is what gets saved.
            var updatedBingoAccessed = bingoAccessed.MarkAsAccessed();
            repository.Save(updatedBingoAccessed);
        }
    }
}
