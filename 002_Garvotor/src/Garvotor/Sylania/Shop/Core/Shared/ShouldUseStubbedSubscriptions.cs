/*
 * Answers whether stubbed subscriptions should be used.
 */
namespace Garvotor.Sylania.Shop.Core.Shared
{
    public interface ShouldUseStubbedSubscriptions
    {
        bool Execute();
    }
}
