/*
 * Creates one TaskPresenter per TaskView, and every presenter shares the Translator given to this
 * factory. An instance built with the protected constructor passes a null translator.
 */
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Translation;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class TaskPresenterFactory
    {
        private readonly Translator translator;

        protected TaskPresenterFactory()
        {
        }

        public TaskPresenterFactory(Translator translator)
        {
            this.translator = translator;
        }

        public virtual TaskPresenter Create(TaskView view)
        {
            return new TaskPresenter(view, translator);
        }
    }
}
