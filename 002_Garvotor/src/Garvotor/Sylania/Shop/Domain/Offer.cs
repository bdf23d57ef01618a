/*
 * Describes a featured offer on a product: its type, an optional benefit and an optional reference
 * product id, plus a price that is filled in later.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Shop.Domain
{
    public class Offer
    {
        public readonly OfferType Type;
        public Maybe<string> Price { get; private set; }
        public readonly Maybe<int> Benefit;

        public readonly Maybe<string> ReferenceProductId;

        public Offer(OfferType type, Maybe<int> benefit) : this (type, benefit, Maybe<string>.Nothing)
        {
          
        }

        public Offer(OfferType type, Maybe<int> benefit, Maybe<string> referenceProductId)
        {
            Type = type;
            Benefit = benefit;
            ReferenceProductId = referenceProductId;
            // Price starts as Nothing, and only SetPrice can give it a value.
            Price = Maybe<string>.Nothing;
        }  
     
        public void SetPrice(string price)
        {
            Price = price.ToMaybe();
        }
    }
}
