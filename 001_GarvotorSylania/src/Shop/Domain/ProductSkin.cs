/*
 * Enumerates product display skins, each tagged with a MetricsName attribute string. Several skins
 * share the same string, so the metrics name alone cannot tell them apart. For example,
 * StandardBundle, SpecialBundle and VipBundle all report the same pack name.
 */
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Infrastructure;

namespace Garvotor.Sylania.Shop.Domain
{
    public enum ProductSkin
    {
        [MetricsName("mon_buy_pack")]
        StandardBundle,
        [MetricsName("mon_buy_pack")]
        SpecialBundle,
        [MetricsName("mon_buy_gold")]
        StandardProduct,
        [MetricsName("mon_buy_subscription")]
        VipPassSubscription,
        [MetricsName("mon_buy_pack")]
        VipBundle,
        [MetricsName("mon_buy_gold")]
        VipProduct,
        [MetricsName("mon_buy_promo_pack")]
        PromoBundle,
        [MetricsName("mon_buy_promo_gold")]
        PromoGold,
        [MetricsName("mon_buy_promo_bomb")]
        PromoBomb
    }
}
