/*
 * Video player contract with play, pause, resume, stop and hide; Play takes a callback of two
 * doubles for stop behaviour.
 */
using System;
using UnityEngine;

namespace Garvotor.YoutubePlayer
{
    public interface YoutubePlayer
    {
        void Play(string youtubeUrl, Action<double, double> onStopBehaviour);
        void Pause();
        void Resume();
        void Stop();
        void Hide();
    }
}
