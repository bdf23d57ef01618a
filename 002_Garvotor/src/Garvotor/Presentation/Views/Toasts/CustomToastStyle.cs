/*
 * Holds the look of one toast style, keyed by StyleId, and a factory that fills in default values.
 */
using Garvotor.Presentation.Views.Toasts;
using UnityEngine;

namespace Garvotor.Presentation.Views.Toasts
{
    public class CustomToastStyle
    {
        public string StyleId;
        public Color SpriteColor;
        public Font Font;
        public int FontSize;
        public Color FontColor;

        /// <summary>
        /// The defaults are a black sprite at 0.8 alpha, the built-in Arial font at size 45, and
        /// white text.
        /// </summary>
        public static CustomToastStyle Create(string styleId = "Style Name")
        {
            return new CustomToastStyle()
            {
                StyleId = styleId,
                SpriteColor = new Color(0, 0, 0, 80 / 100f),
                Font = Resources.GetBuiltinResource<Font>("Arial.ttf"),
                FontSize = 45,
                FontColor = Color.white

            };
        }
    }
}
