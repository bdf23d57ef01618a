namespace GoogleMobileAds.Api
{
    using System;

    ///<summary>Enum type to indicate the position of the banner and prefer banners.</summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values are set explicitly, so reordering the members keeps each number.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
        Center = 6,
    }
}
