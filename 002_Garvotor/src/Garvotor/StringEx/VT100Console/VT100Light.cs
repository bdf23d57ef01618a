/*
 * Serializable choice between the dark and light colour variants.
 */
using System;

namespace Garvotor.StringEx.VT100Console
{
    [Serializable]
    public enum VT100Light
    {
        Dark = 3,
        Light = 9
    }
}
