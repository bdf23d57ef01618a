/*
 * Builds PowerUpsWidgetPresenter instances for any given widget, reusing one inventory gateway and
 * one power-up service for all of them.
 */
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Shared;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets;

namespace Garvotor.Sylania.Shared.Presentation.Widgets
{
    public class PowerUpsWidgetPresenterFactory
    {
        private readonly CurrencyPowerUpInventoryGateway getCurrencyPowerUp;
        private readonly PowerUpService powerUpService;

        protected PowerUpsWidgetPresenterFactory()
        {
        }
        
        public PowerUpsWidgetPresenterFactory(CurrencyPowerUpInventoryGateway getCurrencyPowerUp, PowerUpService powerUpService)
        {
            this.getCurrencyPowerUp = getCurrencyPowerUp;
            this.powerUpService = powerUpService;
        }

        public virtual PowerUpsWidgetPresenter Create(PowerUpsWidget view)
        {
            // Arguments follow the presenter's order: gateway, then view, then service.
            return new PowerUpsWidgetPresenter(getCurrencyPowerUp, view, powerUpService);
        }
    }
}
