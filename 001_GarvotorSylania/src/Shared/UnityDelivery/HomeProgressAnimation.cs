/*
 * Exposes one query, whether the home progress animation is enabled, with no way to change it
 * here.
 */
namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public interface HomeProgressAnimation
    {
        bool IsEnabled();
    }
}
