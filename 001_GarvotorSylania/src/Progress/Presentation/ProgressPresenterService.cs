/*
 * Builds a tween from the last stored user progress to a new one, then stores the new one so the
 * next call starts from it; with nothing stored, the tween starts at the target.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Progress.Presentation
{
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

        public virtual ProgressTween GetProgressTween(Core.Domain.UserProgress toProgress)
        {
            var fromProgress = GetFromProgress(toProgress);

            var result = new ProgressTween(fromProgress, toProgress);

            // Saved only after the start is read; saving first would make start and end equal.
            repository.Set(toProgress);

            return result;
        }

        public virtual int GetDiff(Core.Domain.UserProgress toProgress)
        {
            // Reads without saving, so the stored start is unchanged; with nothing stored the
            // difference is 0.
            return toProgress.GetLevel() - GetFromProgress(toProgress).GetLevel();
        }

        private Core.Domain.UserProgress GetFromProgress(Core.Domain.UserProgress toProgress)
        {
            var fromProgress = repository.Get();
            return fromProgress.OrElse(toProgress);
        }

        public virtual void Reset()
        {
            // After clearing, the next tween starts at its own target.
            repository.Clear();
        }
    }
}
