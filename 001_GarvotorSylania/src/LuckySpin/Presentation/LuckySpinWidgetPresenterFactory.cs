/*
 * Builds a LuckySpinButtonWidgetPresenter for a given button widget. The factory hands over the
 * feature checker, navigator, spin retrieval, toast presenter, translator and metrics it received
 * in its constructor. Each Create returns a new presenter, and all of them share these same
 * service instances.
 */
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.LuckySpin.Actions;
using Garvotor.Sylania.LuckySpin.Presentation.Navigation;
using Garvotor.Sylania.Home.UnityDelivery.Widgets;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.Presentation.Toast;
using Garvotor.Translation;

namespace Garvotor.Sylania.LuckySpin.Presentation {
    public class LuckySpinWidgetPresenterFactory {
        private readonly FeatureChecker featureChecker;
        private readonly LuckySpinNavigator luckySpinNavigator;
        private readonly RetrieveLuckySpin retrieveLuckySpin;
        private readonly ToastPresenter toastPresenter;
        private readonly Translator translator;
        private readonly Metrics metrics;

        /// <summary>
        /// Leaves every field null; together with the virtual Create, a subclass can supply its own
        /// presenters without these services.
        /// </summary>
        protected LuckySpinWidgetPresenterFactory() { }

        public LuckySpinWidgetPresenterFactory(FeatureChecker featureChecker, LuckySpinNavigator luckySpinNavigator, RetrieveLuckySpin retrieveLuckySpin, ToastPresenter toastPresenter, Translator translator, Metrics metrics) {
            this.featureChecker = featureChecker;
            this.luckySpinNavigator = luckySpinNavigator;
            this.retrieveLuckySpin = retrieveLuckySpin;
            this.toastPresenter = toastPresenter;
            this.translator = translator;
            this.metrics = metrics;
        }

        /// <summary>
        /// The widget is the only per-call input; every other argument comes from the factory's
        /// fields.
        /// </summary>
        public virtual LuckySpinButtonWidgetPresenter Create(LuckySpinButtonWidget luckySpinButtonWidget) {
            return new LuckySpinButtonWidgetPresenter(luckySpinButtonWidget, 
                featureChecker, 
                luckySpinNavigator, 
                retrieveLuckySpin, 
                toastPresenter, 
                translator, 
                metrics);
        }
    }
}
