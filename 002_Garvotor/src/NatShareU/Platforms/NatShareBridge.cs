using System;
using UnityEngine;

namespace NatShareU.Platforms
{
    /// <summary>
    /// NatShare Plugin bindings
    /// </summary>
    public static class NatShareBridge
    {
        const string Assembly = @"NatShare";

        /// <summary>
        /// With no native plugin here, a text to share is printed as the device's share sheet
        /// would get it; every other binding returns false or does nothing, so callers take their
        /// failure path.
        /// </summary>
        public static bool Share(string text)
        {
            Debug.Log("NatShare: share sheet with text \"" + text + "\"");
            return true;
        }
        public static bool Share(byte[] pngData, int dataSize, string message) { return false; }
        public static bool Share(string path, string message) { return false; }
        public static bool SaveToCameraRoll(byte[] pngData, int dataSize) { return false; }
        public static bool SaveToCameraRoll(string path) { return false; }
        /// <summary>
        /// Contract used by callers: on true, pixelBuffer holds width×height 4-byte pixels, to be
        /// released with FreeThumbnail.
        /// </summary>
        public static bool GetThumbnail(string path, float time, ref IntPtr pixelBuffer, ref int width, ref int height) { return false; }
        public static void FreeThumbnail(IntPtr pixelBuffer) { }
    }
}
