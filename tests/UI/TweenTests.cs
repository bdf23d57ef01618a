/*
 * Checks that TweenAlpha.Begin fades a Text label's alpha to zero over 0.5 seconds. The label
 * should be roughly halfway after half the frames and exactly zero at the end, when the tween
 * disables itself and raises OnEnabledChanged with false once.
 */
using Quadevel.Presentation.Views.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.UI
{
    /// <summary>A project tween fades a label over the engine stand-in's frames and reports its end.</summary>
    public class TweenTests
    {
        public TweenTests()
        {
            // xUnit builds a new instance for each test, so this resets the frame loop before
            // every test in the class.
            FrameLoop.Reset();
        }

        [Fact]
        public void AlphaTweenReachesItsEndAfterItsDurationAndThenStops()
        {
            var label = new GameObject("Label", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
            var ended = 0;

            var tween = TweenAlpha.Begin(label.gameObject, 0.5f, 0f);
            // Only false notifications, the tween switching off, add to ended; a true adds zero.
            tween.OnEnabledChanged += enabled => ended += enabled ? 0 : 1;
            FrameLoop.RunFrames(15);

            // After 15 of the 30 frames the alpha is expected near the midpoint, and the range
            // tolerates it not landing exactly on 0.5.
            Assert.InRange(label.color.a, 0.4f, 0.6f);
            Assert.Equal(0, ended);
            FrameLoop.RunFrames(15);
            // The end value is checked exactly, not within a range.
            Assert.Equal(0f, label.color.a);
            Assert.False(tween.enabled);
            Assert.Equal(1, ended);
        }
    }
}
