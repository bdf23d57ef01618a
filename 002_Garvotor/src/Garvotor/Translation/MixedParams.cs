/*
 * Supplies named translation parameters as a map from parameter name to value.
 */
using Garvotor.Collections;

namespace Garvotor.Translation
{
    public interface MixedParams
    {
        Map<string, object> GetParameters();
    }
}
