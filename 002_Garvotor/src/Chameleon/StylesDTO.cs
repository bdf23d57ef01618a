/*
 * Raw shape of the style sheet that StylesParser.Parse reads: colors as they are, fonts as file
 * paths, sizes as one comma-separated string, and styles as pairs of a name and an encoded string.
 */
using System.Collections.Generic;
using UnityEngine;



namespace Chameleon {
    public class StylesDTO {
        public Color accentColor;
        public Color textColor;
        public Color primaryTextColor;
        public Color primaryDarkTextColor;
        public Color secondaryTextColor;
        public Color customTextColor1;
        public Color customTextColor2;
        public Color customTextColor3;
        public Color customTextColor4;
        public Color customTextColor5;
        public Color customTextColor6;

        public string primaryFont;
        public string secondaryFont;
        public string customFont1;
        public string customFont2;

        public string fontSizes;

        public List<FontCSSDTO> styles;
    }
}
