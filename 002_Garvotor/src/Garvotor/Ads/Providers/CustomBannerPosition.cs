/*
 * Holds a banner position as a pair of settable integer x and y values.
 */
using UnityEngine;

namespace Garvotor.Ads.Providers
{
    public class CustomBannerPosition
    {
        public CustomBannerPosition (int x, int y)
        {
            this.x = x;
            this.y = y;
        }

        public int x { get; set; }
        public int y { get; set; }
    }
}
