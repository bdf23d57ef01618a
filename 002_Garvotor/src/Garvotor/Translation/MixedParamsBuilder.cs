/*
 * Gathers named values through chained SetNamedValue calls and wraps their map in a private
 * MixedParams, whose GetParameters returns that map.
 */
using Garvotor.Collections;

namespace Garvotor.Translation
{
    /// <summary>
    /// Collects named values into MixedParams.
    /// </summary>
    public class MixedParamsBuilder
    {
        private readonly Map<string, object> parameters = Map.Empty<string, object>();

        public static MixedParamsBuilder NewInstance()
        {
            return new MixedParamsBuilder();
        }

        /// <summary>
        /// Returns the builder itself so calls can chain, as in
        /// NewInstance().SetNamedValue("count", 3).Build().
        /// </summary>
        public MixedParamsBuilder SetNamedValue(string name, object value)
        {
            parameters.Put(name, value);
            return this;
        }

        public MixedParams Build()
        {
            return new NamedParams(parameters);
        }

        /// <summary>
        /// The MixedParams this builder produces; it carries named values and nothing else.
        /// </summary>
        private class NamedParams : MixedParams
        {
            private readonly Map<string, object> parameters;

            public NamedParams(Map<string, object> parameters)
            {
                this.parameters = parameters;
            }

            public Map<string, object> GetParameters()
            {
                return parameters;
            }
        }
    }
}
