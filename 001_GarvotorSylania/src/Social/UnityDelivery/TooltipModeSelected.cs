/*
 * Lists the tooltip outcomes Classic, Battle and None; Classic, not None, is the enum's default
 * value.
 */
namespace Garvotor.Sylania.Social.UnityDelivery
{
    public enum TooltipModeSelected
    {
        Classic, Battle, None
    }
}
