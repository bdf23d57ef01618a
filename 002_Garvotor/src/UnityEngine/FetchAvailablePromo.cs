/*
 * Declares a query returning details of an available promotional product, or an empty Maybe.
 */
using Garvotor.Sylania.Shop.Domain;
using Functional.Maybe;
using UnityEngine.Purchasing;

namespace UnityEngine
{
    public interface FetchAvailablePromo
    {
        Maybe<ProductDetails> Execute();
    }
}
