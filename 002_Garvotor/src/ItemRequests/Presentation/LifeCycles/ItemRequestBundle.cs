/*
 * Stores values by string key so item-request lifecycle objects can pass data to each other.
 * Without a key, the type's full name is used, which allows one unnamed value per type.
 */
using System.Collections.Generic;
using Functional.Maybe;
using ItemRequests.Core.Infrastructure.Utils;

namespace ItemRequests.Presentation.LifeCycles
{
    public class ItemRequestBundle
    {  
        private readonly IDictionary<string, object> objectDictionary = new Dictionary<string, object>();

        public void Set<T>(T value, string key = null)
        {
            if (key == null) key = typeof(T).FullName;
            // A duplicate key is logged and then overwritten, not rejected.
            if (objectDictionary.ContainsKey(key))
            {
                ItemRequestLog.Info(this, "WARNING: Value of type " + key + " already exists on the bundle");
            }
            objectDictionary[key] = value;          
        }

        public Maybe<T> Get<T>(string key = null)
        {
            if (key == null) key = typeof(T).FullName;
            // A missing key gives Nothing; a key holding a value of another type throws
            // InvalidCastException on the cast.
            return objectDictionary.ContainsKey(key) ? ((T) objectDictionary[key]).ToMaybe() : Maybe<T>.Nothing;
        }
        
        public string GetReferral()
        {            
            // Returns null when no referral was set.
            return this.Get<string>("referral").OrElseDefault();            
        }
        
        public void SetReferral(string referral)
        {
            this.Set(referral, "referral");
        }               

    }
}
