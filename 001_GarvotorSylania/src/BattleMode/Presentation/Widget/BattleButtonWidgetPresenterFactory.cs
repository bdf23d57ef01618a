using Garvotor.Sylania.BattleMode.Core.Actions;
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
    /// Makes the battle button's presenter for the view the new game popup holds, once that
    /// popup exists.
    /// </summary>
    public class BattleButtonWidgetPresenterFactory
    {
        private readonly FeatureChecker featureChecker;
        private readonly LoaderView loader;
        private readonly BattleNavigator navigator;
        private readonly RefreshBattle refreshBattle;
        private readonly RefreshBattle refreshBattleWithCache;
        private readonly SoundPlayer soundPlayer;
        private readonly Translator translator;
        private readonly Metrics metrics;

        public BattleButtonWidgetPresenterFactory(FeatureChecker featureChecker, LoaderView loader,
            BattleNavigator navigator, RefreshBattle refreshBattle, RefreshBattle refreshBattleWithCache,
            SoundPlayer soundPlayer, Translator translator, Metrics metrics)
        {
            this.featureChecker = featureChecker;
            this.loader = loader;
            this.navigator = navigator;
            this.refreshBattle = refreshBattle;
            this.refreshBattleWithCache = refreshBattleWithCache;
            this.soundPlayer = soundPlayer;
            this.translator = translator;
            this.metrics = metrics;
        }

        public BattleButtonWidgetPresenter Create(BattleButtonWidget view, Disposer subscriptions)
        {
            view.Setup(soundPlayer, translator);
            return new BattleButtonWidgetPresenter(view, featureChecker, loader, navigator, refreshBattle,
                refreshBattleWithCache, metrics, subscriptions);
        }
    }
}
