/*
 * Finds the first sprite in Sprites whose name matches exactly, or Nothing when none does.
 */
using Functional.Maybe;
using UnityEngine;

namespace SocialModule.SpriteLoaders {
    public class SpriteLoader : MonoBehaviour {
        public Sprite[] Sprites;

        public Maybe<Sprite> Get(string name) {
            return Sprites.FirstMaybe(sprite => name.Equals(sprite.name));
        }
    }
}
