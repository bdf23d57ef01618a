/*
 * Holds the services a duel button presenter needs and, on each Create call, builds a new
 * BattleButtonWidgetPresenter from them plus the widget and subscription disposer given for that
 * call. The services are set once in the constructor and shared by every presenter it creates.
 */
using Garvotor.Sylania.BattleMode.Infraestructure;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Translation;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
    /// <summary>
    /// Builds the duel button's presenter once the games popup has its view.
    /// </summary>
    public class BattleButtonWidgetPresenterFactory
    {
        private readonly FeatureChecker featureChecker;
        private readonly LoaderView loader;
        private readonly BattleNavigator battleNavigator;
        /// <summary>
        /// Both RefreshBattle fields have the same type, so only argument order tells them apart;
        /// here and in Create the plain one comes before the cached one.
        /// </summary>
        private readonly RefreshBattle refreshBattle;
        private readonly RefreshBattle refreshBattleWithCache;
        private readonly SoundPlayer soundPlayer;
        private readonly Translator translator;
        private readonly Metrics metrics;

        public BattleButtonWidgetPresenterFactory(FeatureChecker featureChecker, LoaderView loader,
            BattleNavigator battleNavigator, RefreshBattle refreshBattle, RefreshBattle refreshBattleWithCache,
            SoundPlayer soundPlayer, Translator translator, Metrics metrics)
        {
            this.featureChecker = featureChecker;
            this.loader = loader;
            this.battleNavigator = battleNavigator;
            this.refreshBattle = refreshBattle;
            this.refreshBattleWithCache = refreshBattleWithCache;
            this.soundPlayer = soundPlayer;
            this.translator = translator;
            this.metrics = metrics;
        }

        /// <summary>
        /// Returns a new presenter per call; nothing is cached, so two calls give two presenters
        /// over the same services.
        /// </summary>
        public BattleButtonWidgetPresenter Create(BattleButtonWidget widget, Disposer subscriptions)
        {
            return new BattleButtonWidgetPresenter(widget, subscriptions, featureChecker, loader, battleNavigator,
                refreshBattle, refreshBattleWithCache, soundPlayer, translator, metrics);
        }
    }
}
