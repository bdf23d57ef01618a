/*
 * Finds the first sprite in the inspector-assigned array whose name exactly matches, wrapped as
 * Maybe.
 */
using Functional.Maybe;
using UnityEngine;

namespace Almenix.SpriteLoaders {
	public class SpriteLoader : MonoBehaviour {
		public Sprite[] Sprites;

		public Maybe<Sprite> Get(string name) {
			return Sprites.FirstMaybe(sprite => name.Equals(sprite.name));
		}
	}
}
