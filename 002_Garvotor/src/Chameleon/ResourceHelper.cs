/*
 * Cuts a file path down to the form Resources.Load takes: "Assets/UI/Resources/Fonts/Main.ttf"
 * becomes "Fonts/Main". A path without "Resources" gives an empty string.
 */
using System;
using System.IO;



namespace Chameleon {
    public static class ResourceHelper {
        public static string GetResourcePath(string path) {
            var resourceIndex = path.IndexOf("Resources", StringComparison.Ordinal);
            if (resourceIndex < 0) {
                return string.Empty;
            }

            var separatorIndex =
                path.IndexOf(Path.DirectorySeparatorChar.ToString(), resourceIndex, StringComparison.Ordinal);
            if (separatorIndex < 0) {
                separatorIndex = path.IndexOf(Path.AltDirectorySeparatorChar.ToString(), resourceIndex,
                    StringComparison.Ordinal);
            }

            var rawResourcePath = path.Substring(separatorIndex + 1);
            // The cut happens at the first dot after the separator, so a folder name containing a
            // dot ends the result early.
            var resourcePath = rawResourcePath.Substring(0, rawResourcePath.IndexOf(".", StringComparison.Ordinal));

            return resourcePath;
        }
    }
}
