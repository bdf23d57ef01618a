/*
 * Serializable VT100 text attributes whose values are the terminal's attribute numbers; 0 resets
 * all attributes.
 */
using System;

namespace Garvotor.StringEx.VT100Console
{
    [Serializable]
    public enum VT100Format
    {
        Reset = 0,
        Bold = 1,
        Dim = 2,
        Underlined = 4,
        Blink = 5,
        Reverse = 7,
        Hidden = 8
    }
}
