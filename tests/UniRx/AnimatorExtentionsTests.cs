/*
 * Tests that SetTriggerAndWaitCompletion emits once and completes only after the triggered state
 * has played through. It also checks that pulling the same trigger again later does not make the
 * finished wait emit a second time.
 */
using Garvotor.Sylania.Utils;
using UniRx;
using UnityEngine;
using Xunit;

namespace Tests.Rx
{
    /// <summary>Waiting for an animation rests on ObservableStateMachineTrigger passing the engine stand-in's state updates.</summary>
    public class AnimatorExtentionsTests
    {
        [Fact]
        public void SetTriggerAndWaitCompletionSendsOnceWhenTheTriggeredStateHasPlayedThrough()
        {
            FrameLoop.Reset();
            var animator = new GameObject("popup").AddComponent<Animator>();
            var sent = 0;
            var completed = false;

            animator.SetTriggerAndWaitCompletion("open").Subscribe(_ => sent++, () => completed = true);

            // At 0.8 of a state's length nothing has arrived yet. The further 0.4 takes the total
            // past 1.0, so the value and completion both arrive.
            FrameLoop.RunSeconds(Animator.StateSeconds * 0.8f);
            Assert.Equal(0, sent);
            FrameLoop.RunSeconds(Animator.StateSeconds * 0.4f);
            Assert.Equal(1, sent);
            Assert.True(completed);

            // The subscription has already completed, so retriggering must leave sent at one.
            animator.SetTrigger("open");
            FrameLoop.RunSeconds(Animator.StateSeconds * 2);
            Assert.Equal(1, sent);
        }
    }
}
