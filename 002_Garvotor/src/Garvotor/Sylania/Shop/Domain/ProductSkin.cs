/*
 * Shop product presentations, each tagged with a metrics name; several skins share one name, so
 * the name alone cannot tell them apart.
 */
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.Shop.Domain
{
    public enum ProductSkin
    {
        /// <summary>
        /// StandardBundle, SpecialBundle and VipBundle all report as mon_buy_pack, and
        /// StandardProduct and VipProduct both report as mon_buy_gold.
        /// </summary>
        [MetricsName("mon_buy_pack")] StandardBundle,
        [MetricsName("mon_buy_pack")] SpecialBundle,
        [MetricsName("mon_buy_gold")] StandardProduct,
        [MetricsName("mon_buy_subscription")] VipPassSubscription,
        [MetricsName("mon_buy_pack")] VipBundle,
        [MetricsName("mon_buy_gold")] VipProduct,
        [MetricsName("mon_buy_promo_pack")] PromoBundle,
        [MetricsName("mon_buy_promo_gold")] PromoGold,
        [MetricsName("mon_buy_promo_bomb")] PromoBomb,
        [MetricsName("mon_buy_piggy_bank")] PiggyBank
    }
}
