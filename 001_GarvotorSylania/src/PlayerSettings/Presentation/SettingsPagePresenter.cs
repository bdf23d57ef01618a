/*
 * Base for settings pages, which tracks an unsaved-changes flag so that Save runs only after a
 * page has been marked dirty.
 */
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Presentation
{
    public abstract class SettingsPagePresenter
    {
        private bool dirty = false;

        public abstract void Present();
        protected abstract IObservable<Unit> Save();

        /// <summary>
        /// The flag is cleared only when Save completes. A failed save leaves the page dirty, so
        /// the next call tries again.
        /// </summary>
        public virtual IObservable<Unit> SaveIfNecessary()
        {
            return NeedsToSave()
                ? Save().DoOnCompleted(ClearChanges)
                : Observable.ReturnUnit();
        }

        public void SetAsDirty()
        {
            dirty = true;
        }

        public void ClearChanges()
        {
            dirty = false;
        }

        private bool NeedsToSave()
        {
            return dirty;
        }
    }
}
