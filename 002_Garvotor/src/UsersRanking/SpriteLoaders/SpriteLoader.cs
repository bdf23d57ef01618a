/*
 * Looks up a sprite in the Inspector-assigned array by exact, case-sensitive name, returning
 * Nothing if none matches.
 */
using UnityEngine;
using Functional.Maybe;

namespace UsersRanking.SpriteLoaders
{
    public class SpriteLoader : MonoBehaviour
    {
        public Sprite[] Sprites;

        public Maybe<Sprite> Get(string name)
        {
            return Sprites.FirstMaybe(sprite => name.Equals(sprite.name));
        }
    }
}
