/*
 * Fills a grid with emoji images and sizes it. The width covers at most seven cells per row,
 * OffsetWhenIsNotAlone.y becomes the bottom padding when more content follows, and
 * OffsetWhenIsNotAlone.x is the top padding per line of text above.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Recyclers.Infraestructure.Views
{
    public class EmojisGridController : EmojisBaseController
    {
        public LayoutElement LayoutElement;
        public GridLayoutGroup GridLayoutGroup;
        public Vector2 OffsetWhenIsNotAlone = Vector2.zero;
        private const int MaxPerLine = 7;

        public void AddEmojis(List<Sprite> sprites, bool addPaddingBottom)
        {
            int id = 1;

            if (sprites == null) return;
            
            // For example, 10 sprites with 40-wide cells give min(10, 7) × 40 = 280.
            var preferredWidth = Mathf.Min(sprites.Count, MaxPerLine) * GridLayoutGroup.cellSize.x;

            LayoutElement.preferredWidth = preferredWidth;
            
            GridLayoutGroup.padding.bottom = addPaddingBottom ? (int) OffsetWhenIsNotAlone.y : 0;

            foreach (var sprite in sprites)
            {
                // The first sprite reuses the template image and the rest get clones with ids 2, 3
                // and so on.
                var image = id == 1 ? FirstEmoji : CloneEmoji(id);
                id++;
                image.sprite = sprite;
            }
        }

        public void UpdateTopMargin(int lines)
        {
            // lines comes from ChatBubbleController.FixedUpdate; for example, 2 lines with x = 20
            // give 40 padding.
            GridLayoutGroup.padding.top = lines * (int) OffsetWhenIsNotAlone.x;
        }
    }
}   
