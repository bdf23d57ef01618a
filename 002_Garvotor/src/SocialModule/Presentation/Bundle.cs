/*
 * Holds values of any type under string keys and reads them back as Maybe; the key defaults to the
 * full name of the static type argument, and referrals use the fixed key "referral".
 */
using System.Collections.Generic;

using Almenix.Core.Infrastructure.Utils;
using Functional.Maybe;

namespace SocialModule.Presentation
{
	public class Bundle
    {
		private readonly IDictionary<string, object> objectDictionary = new Dictionary<string, object>();

		public void Set<T>(T value, string key = null)
		{
			key = key ?? typeof(T).FullName;
			if (objectDictionary.ContainsKey(key))
				AlmeNixLog.Info(this, "WARNING: Value of type " + key + " already exists on the bundle");
			objectDictionary[key] = value;
		}

		public Maybe<T> Get<T>(string key = null)
		{
			key = key ?? typeof(T).FullName;
			// The stored object is cast to T, so a key that holds another type throws
			// InvalidCastException.
			return objectDictionary.ContainsKey(key) ? ((T) objectDictionary[key]).ToMaybe() : Maybe<T>.Nothing;
		}

		public string GetReferral()
		{
			return this.Get<string>("referral").OrElseDefault();
		}

		public void SetReferral(string referral)
		{
			this.Set(referral, "referral");
		}
    }
}
