/*
 * Lets enum members carry a metrics name and reads it back, falling back to the member's own name.
 */
using System.ComponentModel;

namespace Garvotor.Sylania.Shared.Core.Domain
{
    public class MetricsNameAttribute : DescriptionAttribute
    {
        public MetricsNameAttribute(string name) : base(name)
        {
        }
    }

    public static class MetricsNameAttributeEx
    {
        public static string GetMetricsName<T>(this T source)
        {
            // Looks up the field named by ToString, so source is expected to be a single named
            // enum value.
            var fieldInfo = source.GetType().GetField(source.ToString());
            var attributes = (MetricsNameAttribute[]) fieldInfo.GetCustomAttributes(
                typeof(MetricsNameAttribute), false);

            return attributes.Length > 0 ? attributes[0].Description : source.ToString();
        }
    }
}
