/*
 * Resolves the sprite to display for a given id.
 */
using UnityEngine;

namespace ItemRequests.Presentation.Services
{
    public interface ItemRequestSpriteService
    {
        Sprite GetSprite(string id);
    }
}
