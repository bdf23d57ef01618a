/*
 * Returns the name of every loaded style, in the order ChameleonStyler's list holds them.
 */
using System.Linq;



namespace Chameleon {
    public static class PropertyDrawersHelper {
        public static string[] GetAllStyles() {
            return ChameleonStyler.GetInstance().StylesInfo.Styles.Select(style => style.styleName).ToArray();
        }
    }
}
