using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// A minishop offer: how many units it gives, and what it costs in which currency.
    /// </summary>
    public class MinishopItemConfig
    {
        public int Amount { get; set; }
        public int Cost { get; set; }
        public Currency CostCurrency { get; set; }
    }
}
