/*
 * Reads stock and power-up data per currency, and registers a change callback, returning an
 * IDisposable for that registration.
 */
using System;
using Garvotor.Sylania.Shop.Domain;

namespace Garvotor.Sylania.Shop.Core.Shared
{
	public interface ShopInventoryGateway
	{
		int GetStock(Currency gold);
		ShopCurrencyPowerUp GetCurrencyPowerUp(Currency currency);

        IDisposable DoOnInventoryChange(Action action);
    }
}
