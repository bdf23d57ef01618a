/*
 * Adds a dictionary lookup that returns Maybe: a missing key yields Nothing instead of throwing,
 * and a found value is wrapped with ToMaybe.
 */
using System.Collections.Generic;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Core {
  public static class DictionaryExtensions {
    public static Maybe<V> MaybeGet<K, V>(this IDictionary<K, V> dictionary, K key) {
      var value = default(V);
      var containsValue = dictionary.TryGetValue(key, out value);
      return containsValue ? value.ToMaybe() : Maybe<V>.Nothing;
    }
  }
}
