/*
 * Serializable data shapes for toast styles: a wrapper holding a list, and entries that mirror
 * CustomToastStyle.
 */
using Garvotor.Presentation.Views.Toasts;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Garvotor.Presentation.Views.Toasts
{
    [Serializable]
    public class CustomToastsStyleDTO
    {
        public List<CustomToastStyleDTO> list;
    }

    [Serializable]
    public class CustomToastStyleDTO
    {
        public string id;
        public Color spriteColor;
        /// <summary>
        /// The font is given by name here, while CustomToastStyle holds a Font object.
        /// </summary>
        public string font;
        public int fontSize;
        public Color fontColor;
    }
}
