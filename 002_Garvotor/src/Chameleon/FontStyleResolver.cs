/*
 * Turns the enum choices in a FontCSS into concrete fonts, colors and pixel sizes, and finds a
 * FontCSS by name. Every lookup goes through the StylesInfo currently held by ChameleonStyler,
 * with nothing cached here, so replacing that StylesInfo changes all later results. Values without
 * a case of their own fall back to the primary font, the primary text color and the first size
 * slot.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;



namespace Chameleon {
    
    public static class FontStyleResolver {

        private static StylesInfo StylesInfo {
            get { return ChameleonStyler.GetInstance().StylesInfo; }
        }
        
        /// <summary>
        /// Returns a plain Object that can be null when a font slot is empty; callers cast it with
        /// as Font.
        /// </summary>
        public static Object ProvideFont(FontType type) {
            switch (type) {
                case FontType.Primary:
                    return StylesInfo.PrimaryFont;
                case FontType.Secondary:
                    return StylesInfo.SecondaryFont;
                case FontType.Custom1:
                    return StylesInfo.CustomFont1;
                case FontType.Custom2:
                    return StylesInfo.CustomFont2;
                default:
                    return StylesInfo.PrimaryFont;
            }
        }
        
        /// <summary>
        /// FontColor.KeepColor has no case of its own and maps to PrimaryTextColor, so
        /// ChameleonText checks for it before calling.
        /// </summary>
        public static Color ProvideFontColor(FontColor color) {
            switch (color) {
                case FontColor.PrimaryText:
                    return StylesInfo.PrimaryTextColor;
                case FontColor.Text:
                    return StylesInfo.TextColor;
                case FontColor.Accent:
                    return StylesInfo.AccentColor;
                case FontColor.SecondaryText:
                    return StylesInfo.SecondaryTextColor;
                case FontColor.PrimaryDarkText:
                    return StylesInfo.PrimaryDarkTextColor;
                case FontColor.CustomColor1:
                    return StylesInfo.CustomTextColor1;
                case FontColor.CustomColor2:
                    return StylesInfo.CustomTextColor2;
                case FontColor.CustomColor3:
                    return StylesInfo.CustomTextColor3;
                case FontColor.CustomColor4:
                    return StylesInfo.CustomTextColor4;
                case FontColor.CustomColor5:
                    return StylesInfo.CustomTextColor5;
                case FontColor.CustomColor6:
                    return StylesInfo.CustomTextColor6;
                default:
                    return StylesInfo.PrimaryTextColor;
            }
        }
        
        /// <summary>
        /// ONE to TEN read FontSizes entries 0 to 9, so with the default list FIVE is 44 and TEN is
        /// 73. A parsed list shorter than ten throws ArgumentOutOfRangeException for the higher
        /// slots; for example, SEVEN reads index 6.
        /// </summary>
        public static int ProvideFontSize(FontSize fontSize) {
            switch (fontSize) {
                case FontSize.ONE:
                    return StylesInfo.FontSizes[0];
                case FontSize.TWO:
                    return StylesInfo.FontSizes[1];
                case FontSize.THREE:
                    return StylesInfo.FontSizes[2];
                case FontSize.FOUR:
                    return StylesInfo.FontSizes[3];
                case FontSize.FIVE:
                    return StylesInfo.FontSizes[4];
                case FontSize.SIX:
                    return StylesInfo.FontSizes[5];
                case FontSize.SEVEN:
                    return StylesInfo.FontSizes[6];
                case FontSize.EIGHT:
                    return StylesInfo.FontSizes[7];
                case FontSize.NINE:
                    return StylesInfo.FontSizes[8];
                case FontSize.TEN:
                    return StylesInfo.FontSizes[9];
                default:
                    return StylesInfo.FontSizes[0];
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive name match. The first of several equal names wins, and
        /// null comes back when none matches.
        /// </summary>
        public static FontCSS ProvideFontCSS(string styleName) {
            return StylesInfo.Styles.FirstOrDefault(st => st.styleName.Equals(styleName));
        }
    }
}
