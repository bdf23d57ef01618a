/*
 * Makes a new CollapsableLayoutPresenter for the given view on every call.
 */
namespace Garvotor.Sylania.Shared.Presentation.CollapsableLayout
{
    public class CollapsibleLayoutPresenterFactory
    {
        public CollapsableLayoutPresenter Create(CollapsableLayoutView view)
        {
            return new CollapsableLayoutPresenter(view);
        }
    }
}
