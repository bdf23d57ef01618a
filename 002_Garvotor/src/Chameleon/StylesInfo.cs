/*
 * Resolved style sheet that FontStyleResolver reads: colors, loaded font assets, ten size slots
 * and the named styles.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Chameleon {
    public class StylesInfo {

        public Color AccentColor;
        public Color SecondaryTextColor;
        public Color CustomTextColor1;
        public Color CustomTextColor2;
        public Color CustomTextColor3;
        public Color CustomTextColor4;
        public Color CustomTextColor5;
        public Color CustomTextColor6;
        public Color TextColor;
        public Color PrimaryTextColor;
        public Color PrimaryDarkTextColor;

        /// <summary>
        /// A font slot holds null when no path was given or no asset was found.
        /// </summary>
        public Object PrimaryFont;
        public Object SecondaryFont;
        public Object CustomFont1;
        public Object CustomFont2;

        /// <summary>
        /// Indexed by FontSize ONE to TEN, so FIVE reads 44.
        /// </summary>
        public List<int> FontSizes = new List<int>() {24, 35, 40, 42, 44, 48, 52, 55, 60, 73};

        public List<FontCSS> Styles = new List<FontCSS>();

        /// <summary>
        /// Colors left unset here keep default(Color), which is transparent black, unlike Create,
        /// which sets them all to white.
        /// </summary>
        public StylesInfo() {
        }

        /// <summary>
        /// Fallback sheet with white colors, no fonts, the default sizes and no styles.
        /// </summary>
        public static StylesInfo Create() {
            return new StylesInfo {
                AccentColor = Color.white,
                SecondaryTextColor = Color.white,
                CustomTextColor1 = Color.white,
                CustomTextColor2 = Color.white,
                CustomTextColor3 = Color.white,
                CustomTextColor4 = Color.white,
                CustomTextColor5 = Color.white,
                CustomTextColor6 = Color.white,

                TextColor = Color.white,
                PrimaryTextColor = Color.white,
                PrimaryDarkTextColor = Color.white,

                PrimaryFont = null,
                SecondaryFont = null,
                CustomFont1 = null,
                CustomFont2 = null
            };
        }
    }
}
