/*
 * A product rule that evaluates to a bool.
 */
using Garvotor.Sylania.Shop.Domain;
using UniRx;

namespace Garvotor.Sylania.Shop.Promo.Rule
{
    public interface RetrieveProductRule
    {
        bool Evaluate();
    }
}
