/*
 * A promo offer rule that evaluates to a bool.
 */
namespace Garvotor.Sylania.Shop.Promo.Domain
{
    public interface PromoOfferExecutionRule
    {
        bool Evaluate();
    }
}
