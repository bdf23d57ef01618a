/*
 * Exposes the native share functions as an INatShare with explicit members, and also as the game's
 * Share through Text. Each member hands its arguments to NatShareBridge and returns that result.
 * Byte-array calls add pngData.Length as the size, so a null array throws. GetThumbnail turns a
 * native pixel buffer into a Texture2D and passes it to the callback synchronously, or passes null
 * on failure.
 */
using System;
using Garvotor.Sylania.Home.Infrastructure;
using UnityEngine;

namespace NatShareU.Platforms {

    /// <summary>
    /// The native share, also as the game's Share of a text.
    /// </summary>
    public class NatShareiOS : INatShare, Share {

        /// <summary>
        /// INatShare is implemented explicitly, so Text casts this to the interface to reach the
        /// text Share.
        /// </summary>
        public void Text (string message) {
            ((INatShare) this).Share(message);
        }

        #region --Share API--

        bool INatShare.Share (string text) {
            return NatShareBridge.Share(text);
        }

        bool INatShare.Share (byte[] pngData, string message) {
            return NatShareBridge.Share(pngData, pngData.Length, message);
        }

        bool INatShare.Share (string path, string message) {
            return NatShareBridge.Share(path, message);
        }
        #endregion


        #region --Save API--

        bool INatShare.SaveToCameraRoll (byte[] pngData) {
            return NatShareBridge.SaveToCameraRoll(pngData, pngData.Length);
        }

        bool INatShare.SaveToCameraRoll (string videoPath) {
            return NatShareBridge.SaveToCameraRoll(videoPath);
        }
        #endregion


        #region --Query API--

        void INatShare.GetThumbnail (string videoPath, Action<Texture2D> callback, float time) {
            // Get thumbnail from native
            IntPtr pixelBuffer = IntPtr.Zero; int width = 0, height = 0;
            // A false return means no buffer to read. The error is logged and the callback still
            // fires, with null, so callers must handle a missing texture.
            if (!NatShareBridge.GetThumbnail(videoPath, time, ref pixelBuffer, ref width, ref height)) {
                Debug.LogError(@"NatShare Error: Failed to get thumbnail for video at path: " + videoPath);
                callback.Invoke(null);
                return;
            }
            // Create texture
            var texture = new Texture2D(width, height, TextureFormat.BGRA32, false);
            // The buffer is BGRA32, 4 bytes per pixel, so a 320×240 thumbnail reads 320 × 240 × 4
            // = 307,200 bytes. LoadRawTextureData copies them into the texture, and Apply uploads
            // them.
            texture.LoadRawTextureData(pixelBuffer, width * height * 4);
            // The native buffer is freed only after it has been copied into the texture. Freeing
            // it earlier would leave LoadRawTextureData reading released memory.
            texture.Apply();
            // Free
            NatShareBridge.FreeThumbnail(pixelBuffer);
            // Return texture
            callback.Invoke(texture);
        }
        #endregion
    }
}
