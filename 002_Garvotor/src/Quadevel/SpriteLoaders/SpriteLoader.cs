/*
 * Returns the first sprite in an assigned array whose name matches exactly, as a Maybe.
 */
using UnityEngine;
using Functional.Maybe;

namespace Quadevel.SpriteLoaders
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
