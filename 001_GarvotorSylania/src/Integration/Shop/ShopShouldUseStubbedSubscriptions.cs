using Garvotor.Sylania.Shop.Core.Shared;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// The stubbed shop passes every purchase with a made-up receipt, so the program never uses it:
    /// purchases and subscriptions always go through the store, which decides whether they are paid.
    /// </summary>
    public class ShopShouldUseStubbedSubscriptions : ShouldUseStubbedSubscriptions
    {
        public bool Execute()
        {
            return false;
        }
    }
}
