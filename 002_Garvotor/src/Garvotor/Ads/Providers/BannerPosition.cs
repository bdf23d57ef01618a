/*
 * Screen anchor for a banner: top or bottom edge, one of four corners, or center.
 */
namespace Garvotor.Ads.Providers
{
    public enum BannerPosition
    {
        Bottom,
        Top,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }
}
