using UnityEngine.UI;

namespace Garvotor.YoutubePlayer
{
    public static class SliderExtensions
    {
        /// <summary>
        /// Sets the slider's value as a drag would, telling its listeners.
        /// </summary>
        public static void Set(this Slider slider, float value)
        {
            slider.value = value;
        }
    }
}
