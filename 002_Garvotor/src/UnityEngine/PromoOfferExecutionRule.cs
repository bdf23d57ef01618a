/*
 * Declares a yes-or-no condition, evaluated on demand, that decides whether a promo offer runs.
 */
namespace UnityEngine {
    public interface PromoOfferExecutionRule
    {
        bool Evaluate();
    }
}
