/*
 * Puts emoji sprites into the template image and its clones, in order, without setting any size or
 * padding.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Recyclers.Infraestructure.Views
{
    public class EmojisLayoutGroupController : EmojisBaseController
    {
        public void AddEmojis(List<Sprite> sprites)
        {
            int id = 1;
            
            // A null list leaves the template untouched, and so does an empty list.
            if (sprites == null) return;
            
            foreach (var sprite in sprites)
            {
                var image = id == 1 ? FirstEmoji : CloneEmoji(id);
                id++;
                image.sprite = sprite;
            }
        }
    }
}    
