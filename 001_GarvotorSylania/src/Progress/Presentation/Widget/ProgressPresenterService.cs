/*
 * Builds a from-to progress sequence for display, starting from the progress last saved in the
 * local repository, and lets callers save a new checkpoint or clear the stored one.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Presentation.Widget
{
    using Core.Domain;

    public class ProgressPresenterService
    {
        private readonly LocalProgressRepository repository;

        protected ProgressPresenterService()
        {
        }

        public ProgressPresenterService(LocalProgressRepository progressRepository)
        {
            repository = progressRepository;
        }

        public virtual ProgressSequence GetProgressSequence(UserProgress toProgress)
        {
            var from = GetFromProgress(toProgress);

            return new ProgressSequence(from, toProgress);
        }

        private UserProgress GetFromProgress(UserProgress toProgress)
        {
            var localProgress = repository.Get();

            // With nothing stored, the target itself becomes the start, giving a sequence with no
            // change.
            return localProgress.OrElse(toProgress);
        }

        public virtual void Reset()
        {
            repository.Clear();
        }

        /// <summary>
        /// The saved progress becomes the start point of later sequence requests.
        /// </summary>
        public virtual void SaveCheckpoint(UserProgress progress)
        {
            repository.Set(progress);
        }
    }
}
