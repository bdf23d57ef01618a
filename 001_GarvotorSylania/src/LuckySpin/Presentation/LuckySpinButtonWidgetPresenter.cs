/*
 * Drives the home screen's lucky spin button. When the feature flag is on, Present shows an
 * initial state, fetches the configuration and then switches the button to active or to locked
 * with a countdown. A click is routed by the bool the view passes: true opens the roulette through
 * the navigator and records a Home metric once navigation emits, and false shows a translated "not
 * available" toast. The click handler is attached in the constructor, so it exists regardless of
 * whether Present has run.
 */
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.LuckySpin.Actions;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Translation;
using System;
using UniRx;

namespace Garvotor.Sylania.LuckySpin.Presentation
{
    public class LuckySpinButtonWidgetPresenter
    {
        private readonly LuckySpinButtonWidget view;
        private readonly LuckySpinNavigator luckySpinNavigator;
        /// <summary>
        /// Kept as delegates taken from the feature checker and the use case, so the presenter
        /// calls only these two functions and holds no reference to those objects.
        /// </summary>
        private readonly Func<bool> isLuckySpinEnabled;
        private readonly Func<IObservable<LuckySpinConfiguration>> retrieveLuckySpin;
        private readonly ToastPresenter toastPresenter;
        private readonly Translator translator;
        private readonly Metrics metrics;

        protected LuckySpinButtonWidgetPresenter()
        {
        }

        public LuckySpinButtonWidgetPresenter(
            LuckySpinButtonWidget view,
            FeatureChecker featureChecker,
            LuckySpinNavigator luckySpinNavigator,
            RetrieveLuckySpin retrieveLuckySpin,
            ToastPresenter toastPresenter,
            Translator translator,
            Metrics metrics)
        {
            this.view = view;
            this.luckySpinNavigator = luckySpinNavigator;
            this.toastPresenter = toastPresenter;
            this.translator = translator;
            this.metrics = metrics;
            isLuckySpinEnabled = featureChecker.IsLuckySpinEnabled;
            this.retrieveLuckySpin = retrieveLuckySpin.Execute;

            this.view.OnClick += OnClickButton;
        }

        private void OnClickButton(bool active)
        {
            if (active)
            {
                OnEnterRoulette();
                return;
            }

            toastPresenter.Present(translator.Translate("TID_lucky_spin_not_available"));
        }

        public virtual void Present()
        {
            // With the feature off, the view keeps whatever state it had and no configuration is
            // fetched.
            if (!isLuckySpinEnabled())
            {
                return;
            }

            view.ShowInitialState();

            // Only the configuration value is handled here. The button stays in its initial state
            // until that value arrives.
            retrieveLuckySpin().Subscribe(SetInitialButtonState);
        }

        private void SetInitialButtonState(LuckySpinConfiguration remoteConfiguration)
        {
            var remainingSeconds = remoteConfiguration.GetRemainingSeconds();
            // Zero means a spin is available now. For example, 3600 selects the locked state and
            // passes 3600 to the view for its countdown.
            if (remainingSeconds == 0)
            {
                view.ShowActive();
            }
            else
            {
                view.ShowLocked(remainingSeconds);
            }
        }

        private void OnEnterRoulette()
        {
            // The metric is recorded with the Home location for each value the navigator's
            // observable emits, not when the click happens.
            luckySpinNavigator.OnEnterRoulette().Subscribe(
                _ => metrics.ShowLuckySpin(Metrics.LuckySpinNavigationLocation.Home)
            );
        }
    }
}
