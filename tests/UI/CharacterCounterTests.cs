using Commons.Views;
using Player;
using UnityEngine;
using Xunit;

namespace Tests.UI
{
    /// <summary>Text typed by the Player into a project view's input field reaches the view through its change events.</summary>
    public class CharacterCounterTests
    {
        [Fact]
        public void TypingIntoTheFieldShowsTheCharactersLeft()
        {
            FrameLoop.Reset();
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas));
            var counter = Object.Instantiate(Resources.Load<CharacterCounter>("Prefabs/CharacterCounter"), canvas.transform);
            counter.Input.characterLimit = 30;
            FrameLoop.RunFrame();

            Assert.True(ScreenCommands.TypeInto("Canvas/CharacterCounter(Clone)/Input", "twelve chars"));

            Assert.Equal("18", counter.Counter.text);
            Assert.Contains("Canvas/CharacterCounter(Clone)/Input [input \"twelve chars\"]", ScreenCommands.Describe());
        }
    }
}
