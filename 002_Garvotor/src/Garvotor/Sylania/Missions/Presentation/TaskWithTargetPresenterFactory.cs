/*
 * Creates task-with-target presenters that share the translator and target-navigation gateway
 * given at construction, while each Create call supplies its own view and claim callback.
 * MainPresenter uses it when the feature check selects the new missions flow.
 */
using System;
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Translation;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class TaskWithTargetPresenterFactory 
    {
        private readonly Translator translator;
        private readonly TaskToTargetNavigatorGateway navigateToTargetGateway;

        protected TaskWithTargetPresenterFactory()
        {
        }

        public TaskWithTargetPresenterFactory(Translator translator, TaskToTargetNavigatorGateway navigateToTargetGateway)
        {
            this.translator = translator;
            this.navigateToTargetGateway = navigateToTargetGateway;
        }

        public virtual TaskWithTargetPresenter Create(TaskWithTargetView view, Action<int, int, bool, IObservable<Unit>> onTaskCompletion)
        {
            return new TaskWithTargetPresenter(
                view,
                translator, 
                navigateToTargetGateway,
                onTaskCompletion
            );
        }
    }
}
