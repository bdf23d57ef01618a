/*
 * Checks that RxTween.Make, going from 0 to 10 over 0.1 s with linear easing, emits nothing on
 * subscribe and one value per frame from the next frame. The values never fall, the last one is
 * exactly 10, and nothing more follows completion.
 */
using System.Collections.Generic;
using System.Linq;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Rx
{
    /// <summary>RxTween rests on EveryUpdate ticking with the engine stand-in's frames and on disposal stopping it.</summary>
    public class RxTweenTests
    {
        [Fact]
        public void TweenSendsOneValuePerFrameFromTheNextFrameEndsOnTheFinalValueAndThenStops()
        {
            FrameLoop.Reset();
            var values = new List<float>();
            var completed = false;

            RxTween.Make(0f, 10f, 0.1f, progress => progress).Subscribe(values.Add, () => completed = true);
            Assert.Empty(values);

            FrameLoop.RunFrame();
            Assert.Single(values);
            // With linear progress the first value is 10 scaled by one frame's share of 0.1 s,
            // compared to three decimal places.
            Assert.Equal(10f * FrameLoop.FrameSeconds / 0.1f, values[0], 3);

            FrameLoop.RunFrames(8);
            Assert.True(completed);
            Assert.Equal(10f, values.Last());
            // The list equalling its own sorted copy means the values never decreased.
            Assert.Equal(values.OrderBy(value => value), values);

            var count = values.Count;
            FrameLoop.RunFrames(3);
            Assert.Equal(count, values.Count);
        }
    }
}
