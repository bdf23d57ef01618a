/*
 * Builds DefaultTaskPresenter instances and supplies the Translator held by the factory, so
 * callers pass only the view and the claim callback.
 */
using Garvotor.Sylania.Missions.Shared;
using Garvotor.Sylania.Missions.UnityDelivery.Views;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using System;
using UniRx;

namespace Garvotor.Sylania.Missions.Presentation
{
    public class DefaultTaskPresenterFactory
    {
        private readonly Translator translator;
        private readonly TaskToTargetNavigatorGateway navigateToTargetGateway;

        /// <summary>
        /// Leaves translator null, so Create on such an instance passes a null translator unless it
        /// is overridden.
        /// </summary>
        protected DefaultTaskPresenterFactory() { }

        public DefaultTaskPresenterFactory(Translator translator, TaskToTargetNavigatorGateway navigateToTargetGateway)
        {
            this.translator = translator;
            this.navigateToTargetGateway = navigateToTargetGateway;
        }

        /// <summary>
        /// Each call returns a new presenter, and the factory keeps no reference to it.
        /// </summary>
        public virtual DefaultTaskPresenter Create(DefaultTaskView view, Action<int, int, bool, UniRx.IObservable<Unit>> onClaimReward)
        {
            return new DefaultTaskPresenter(view, translator, onClaimReward);
        }
    }
}
