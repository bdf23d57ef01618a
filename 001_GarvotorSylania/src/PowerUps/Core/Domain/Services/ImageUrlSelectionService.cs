/*
 * Chooses one image URL from a set keyed by size names by comparing each size's pixel width with
 * the current screen width. The names map to fixed widths. The reduction prefers the smallest
 * width that still covers the screen; if none does, it takes the largest width below it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Garvotor.Sylania.PowerUps.Core.Domain.Services
{
    public class ImageUrlSelectionService
    {
        private static readonly KeyValuePair<string, int> MaximumSize = new KeyValuePair<string, int>("uhdv", 7680);

        private readonly Func<int>                  getScreenWidth;
        private readonly Dictionary<string, int>    widthsBySize;

        protected ImageUrlSelectionService()
        {
            widthsBySize = new Dictionary<string, int>
            {
                { "md", 854 },
                { "hd", 1_280 },
                { "fhd", 1_920 },
                { "uhd", 3_840 },
                { MaximumSize.Key, MaximumSize.Value }
            };
        }

        public ImageUrlSelectionService(Func<int> getScreenWidth)
        {
            widthsBySize = new Dictionary<string, int>
            {
                { "md", 854 },
                { "hd", 1_280 },
                { "fhd", 1_920 },
                { "uhd", 3_840 },
                { MaximumSize.Key, MaximumSize.Value }
            };
            this.getScreenWidth = getScreenWidth;
        }

        public string GetImageUrlWithCorrectSize(Dictionary<string, string> urlsBySize)
        {
            // Every key must be one of the five names in widthsBySize, or the dictionary lookup
            // throws.
            List<KeyValuePair<int, string>> widthsByUrl = urlsBySize.Select(kv => new KeyValuePair<int, string>(GetWidth(kv.Key), kv.Value)).ToList();

            // An empty input makes First throw. Seeding with the first entry compares it once with
            // itself, which changes nothing. Example with a 1500-pixel screen and entries md, hd,
            // fhd in that order: md stays, then hd (220 below) replaces md (646 below), then fhd
            // replaces hd because only fhd reaches 1500.
            return widthsByUrl.Aggregate(widthsByUrl.First(), PickBestWidth).Value;
        }

        private int GetWidth(string size)
        {
            return widthsBySize[size];
        }

        private KeyValuePair<int, string> PickBestWidth(KeyValuePair<int, string> firstOption, KeyValuePair<int, string> secondOption)
        {
            return IsFirstBetterThanSecond(firstOption, secondOption) ? firstOption : secondOption;
        }

        private bool IsFirstBetterThanSecond(KeyValuePair<int, string> firstOption, KeyValuePair<int, string> secondOption)
        {
            if (firstOption.Key >= getScreenWidth() && secondOption.Key < getScreenWidth())
            {
                return true;
            }

            if (secondOption.Key >= getScreenWidth() && firstOption.Key < getScreenWidth())
            {
                return false;
            }

            // When both options fall on the same side of the screen width, the nearer one wins. On
            // an equal distance the second option is kept.
            int firstWidthDiff = Math.Abs(firstOption.Key - getScreenWidth());
            int secondWidthDiff = Math.Abs(secondOption.Key - getScreenWidth());

            return firstWidthDiff < secondWidthDiff;
        }
    }
}
