/*
 * Typed key-value bag handed to a screen's OnCreate. A key defaults to the type's full name, and
 * the referral has its own fixed key.
 */
using System.Collections.Generic;
using Almenix.Core.Infrastructure.Utils;
using Functional.Maybe;

namespace Almenix.Presentation.Navigations
{
    public class Bundle
    {
        const string ReferralKey = "referral";

        readonly IDictionary<string, object> objectDictionary = new Dictionary<string, object>();

        public void Set<T>(T value, string key = null)

        {
            if (key == null)
            {
                // The key comes from the compile-time type T, not the runtime type, so a value
                // stored through Set<object> is found only by Get<object>.
                key = typeof (T).FullName;
            }

            if (objectDictionary.ContainsKey(key))
            {
                // A duplicate is only logged; the new value still replaces the old one.
                AlmeNixLog.Info(this, "WARNING: Value of type " + key + " already exists on the bundle");
            }

            objectDictionary[key] = value;
        }

        public Maybe<T> Get<T>(string key = null)
        {
            if (key == null)
            {
                key = typeof (T).FullName;
            }

            // The cast throws if the stored value is not a T.
            return objectDictionary.ContainsKey(key) ? ((T) objectDictionary[key]).ToMaybe() : Maybe<T>.Nothing;
        }

        public string GetReferral()
        {
            return Get<string>(ReferralKey).OrElseDefault();
        }

        public void SetReferral(string referral)
        {
            Set(referral, ReferralKey);
        }
    }
}
