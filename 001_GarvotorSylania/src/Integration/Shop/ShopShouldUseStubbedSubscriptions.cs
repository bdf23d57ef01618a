using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shop.Core.Shared;

namespace Garvotor.Sylania.Integration.Shop
{
    /// <summary>
    /// The shop uses stubbed subscriptions while the debug menu's toggle says so.
    /// </summary>
    public class ShopShouldUseStubbedSubscriptions : ShouldUseStubbedSubscriptions
    {
        public bool Execute()
        {
            return InfrastructureFactory.DebugToggles().ShouldUseStubbedSubscriptions();
        }
    }
}
