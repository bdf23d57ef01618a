/*
 * Never calls the store. For any id it emits one SUCCESS result with empty analytics properties,
 * then completes.
 */
using System;
using UniRx;
using Garvotor.Sylania.Shop.Core.Domain;
using Garvotor.Analytics.Data;

namespace Garvotor.Sylania.Shop.Core.Actions
{
    public class EditorBuyProduct : BuyProduct
    {
        public IObservable<BuyProductResult> Execute(string productId)
        {
            return Observable.Return(new BuyProductResult(BuyProductStatus.SUCCESS, new Properties()));
        }
    }
}
