/*
 * Native sharing contract. It shares text, PNG bytes or a file path with a message, saves PNG
 * bytes or a video to the camera roll, and passes a video thumbnail taken at a given time to a
 * callback.
 */
using System;
using UnityEngine;

namespace NatShareU
{
    public interface INatShare
    {
        bool Share(string text);
        bool Share(byte[] pngData, string message);
        bool Share(string path, string message);
        bool SaveToCameraRoll(byte[] pngData);
        bool SaveToCameraRoll(string videoPath);
        void GetThumbnail(string videoPath, Action<Texture2D> callback, float time);
    }
}
