/*
 * Wraps strings in VT100 escape sequences of the form ESC[code m, then the text, then ESC[code m
 * again, to set and then undo a format, foreground colour or background colour. The numeric codes
 * come from the integer values of the VT100Format, VT100Color and VT100Light enums.
 */
namespace Garvotor.StringEx.VT100Console {

    public static class VT100StringEx {


        private static readonly char Escape = '\x001b';
        /// <summary>
        /// {0} is the opening code, {1} is the text and {2} is the closing code.
        /// </summary>
        private static readonly string fmt = string.Empty + Escape + "[{0}m{1}" + Escape + "[{2}m";

        public static string SetFormat(this string str, VT100Format format)
        {
            // Closes with code 0, which resets every attribute, not only the one that was set.
            return string.Format(fmt, format.SetCode(), str, 0.ToString());
        }

        public static string SetFgColor(this string str, VT100Color color)
        {
            return str.SetFgColor(color, VT100Light.Dark);
        }

        public static string SetFgColor(this string str, VT100Color color, VT100Light light)
        {
            // Closes with the foreground code of Default at Dark, which restores the default
            // colour.
            return string.Format(fmt, color.FgCode(light), str, VT100Color.Default.FgCode(VT100Light.Dark));
        }

        public static string SetBgColor(this string str, VT100Color color)
        {
            return str.SetBgColor(color, VT100Light.Dark);
        }

        public static string SetBgColor(this string str, VT100Color color, VT100Light light)
        {
            return string.Format(fmt, color.BgCode(light), str, VT100Color.Default.BgCode(VT100Light.Dark) );
        }

        public static string SetCode(this VT100Format fmt)
        {
            return ( (int)fmt).ToString();
        }

        public static string ResetCode(this VT100Format fmt)
        {
            return "2" + ((int)fmt).ToString();
        }

        public static string FgCode(this VT100Color color, VT100Light light)
        {
            // Joins the digits of the two values as text, so a light of 3 and a colour of 1 give
            // "31".
            return ((int)light).ToString() + ((int)color) ;
        }

        public static string BgCode(this VT100Color color, VT100Light light)
        {
            // Adds one to the light value first, so a light of 3 and a colour of 1 give "41".
            return ((int)light + 1).ToString() + ((int)color);
        }

    }
}
