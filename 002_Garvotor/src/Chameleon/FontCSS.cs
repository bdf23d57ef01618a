/*
 * One named text style and its compact encoded form. ToJson writes eleven comma-separated fields
 * in a fixed order, with enums by name and flags as 1 or 0. FromJson reads them back by position,
 * and fills the trailing fields that shorter strings lack with fallbacks. FontCSSDTO pairs a style
 * name with that string for serialized storage.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace Chameleon {
    public class FontCSS {
        public string styleName;
        public FontSize fontSize = FontSize.FIVE;
        public FontType fontType;
        public FontColor fontColor;
        public bool italic;
        public bool upperCase;
        public bool autoSize = true;
        public bool underline;
        public bool shadow;
        public int shadowDistance = 3;
        public int underlineThickness = 5;
        public bool ellipsis;

        public readonly HashSet<string> Usages = new HashSet<string>();

        public FontCSS(string styleName) {
            this.styleName = styleName;
        }

        public string ToJson() {
            // The order here must match the indices in FromJson, giving for example
            // FIVE,Primary,Text,0,1,0,1,0,3,5,0.
            string[] arr = new string[] {
                fontSize.ToString(),
                fontType.ToString(),
                fontColor.ToString(),
                GetInt(italic).ToString(),
                GetInt(upperCase).ToString(),
                GetInt(underline).ToString(),
                GetInt(autoSize).ToString(),
                GetInt(shadow).ToString(),
                shadowDistance.ToString(),
                underlineThickness.ToString(),
                GetInt(ellipsis).ToString()
            }.ToArray();
            
            return string.Join(",", arr);
        }

        public static FontCSS FromJson(string json, string styleName) {
            var fontCss = new FontCSS(styleName);
            var parts = json.Split(',').ToList();
            
            // The first six fields are required: fewer parts throw from ElementAt, and an unknown
            // enum name throws from Enum.Parse.
            fontCss.fontSize = (FontSize)Enum.Parse(typeof(FontSize), parts.ElementAt(0));
            fontCss.fontType = (FontType)Enum.Parse(typeof(FontType), parts.ElementAt(1));
            fontCss.fontColor = (FontColor)Enum.Parse(typeof(FontColor), parts.ElementAt(2));
            fontCss.italic = GetBool(int.Parse(parts.ElementAt(3)));
            fontCss.upperCase = GetBool(int.Parse(parts.ElementAt(4)));
            fontCss.underline = GetBool(int.Parse(parts.ElementAt(5)));
            // Fallbacks for short strings are autoSize true, shadow and ellipsis false, and
            // shadowDistance and underlineThickness 0 rather than the field defaults of 3 and 5.
            fontCss.autoSize = parts.Count <= 6 || GetBool(int.Parse(parts.ElementAt(6)));
            fontCss.shadow = parts.Count >= 8 && GetBool(int.Parse(parts.ElementAt(7)));
            fontCss.shadowDistance = parts.Count >= 9 ? int.Parse(parts.ElementAt(8)) : 0;
            fontCss.underlineThickness = parts.Count >= 10 ? int.Parse(parts.ElementAt(9)) : 0;
            fontCss.ellipsis = parts.Count >= 11 && GetBool(int.Parse(parts.ElementAt(10)));
            
            return fontCss;
        }
        
        private static int GetInt(bool value) {
            return value ? 1 : 0;
        }
        
        /// <summary>
        /// Only 1 reads as true; 0, 2 or -1 all read as false.
        /// </summary>
        private static bool GetBool(int value) {
            return value == 1;
        }
    }

    /// <summary>
    /// FontCSSDTO is marked Serializable so Unity serialization can include it.
    /// </summary>
    [Serializable]
    public class FontCSSDTO {
        public string name;
        public string data;
    }
}
