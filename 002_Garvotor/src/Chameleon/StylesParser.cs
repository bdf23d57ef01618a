/*
 * Builds a StylesInfo from a deserialized StylesDTO. Fonts are loaded through Resources from their
 * paths, colors are copied, and the size string and the encoded styles are parsed. Both public
 * methods are virtual, so a subclass can pair its own DTO type with its own mapping.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;



namespace Chameleon {

    public class StylesParser {
        public virtual Type GetDtoType() {
            return typeof(StylesDTO);
        }

        public virtual StylesInfo Parse(object obj) {
            // An argument that is not a StylesDTO leaves dto null, and the next line then throws
            // NullReferenceException.
            var dto = obj as StylesDTO;
            var primaryFont = LoadFontAsset("primaryFont", dto.primaryFont);
            var secondaryFont = LoadFontAsset("secondaryFont", dto.secondaryFont);
            var customFont1 = LoadFontAsset("customFont1", dto.customFont1);
            var customFont2 = LoadFontAsset("customFont2", dto.customFont2);

            var info = new StylesInfo {
                TextColor = dto.textColor,
                PrimaryTextColor = dto.primaryTextColor,
                PrimaryDarkTextColor = dto.primaryDarkTextColor,
                AccentColor = dto.accentColor,
                SecondaryTextColor = dto.secondaryTextColor,
                CustomTextColor1 = dto.customTextColor1,
                CustomTextColor2 = dto.customTextColor2,
                CustomTextColor3 = dto.customTextColor3,
                CustomTextColor4 = dto.customTextColor4,
                CustomTextColor5 = dto.customTextColor5,
                CustomTextColor6 = dto.customTextColor6,
                PrimaryFont = primaryFont,
                SecondaryFont = secondaryFont,
                CustomFont1 = customFont1,
                CustomFont2 = customFont2,
            };

            // parsing font sizes
            if (dto.fontSizes != null) {
                // A null field keeps StylesInfo's default sizes. An empty entry, such as the one
                // after the trailing comma in "24,35,", makes int.Parse throw.
                info.FontSizes = dto.fontSizes.Split(',').Select(int.Parse).ToList();
            }

            if (dto.styles != null) {
                // Any malformed style string throws from FromJson and ends the whole parse.
                info.Styles = dto.styles.Select(a => FontCSS.FromJson(a.data, a.name)).ToList();
            }

            return info;
        }

        private static Object LoadFontAsset(string id, string assetFontPath) {
            Object asset = null;

            var valid = !string.IsNullOrEmpty(assetFontPath);
            if (!valid) {
                return asset;
            }

            var resourcePath = ResourceHelper.GetResourcePath(assetFontPath);
            // Tries the path as written first, then the same path in lower case. The log line
            // reports which slot was or was not found.
            asset = Resources.Load<Object>(resourcePath);
            if (asset == null) {
                asset = Resources.Load<Object>(resourcePath.ToLower());
            }

            Debug.Log(id + (asset == null ? " not" : string.Empty) + " found. AbsolutePath=" + assetFontPath +
                      " ResourcePath=" + resourcePath);

            return asset;
        }
    }
}
