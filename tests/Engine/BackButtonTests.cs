/*
 * Checks that the back detector on the root canvas sends Escape to the active child screen with
 * the highest sorting order, on the frame the key goes down.
 */
using Garvotor.Sylania.Utils;
using UnityEngine;
using Xunit;

namespace Tests.Engine
{
    public class BackButtonTests
    {
        public BackButtonTests()
        {
            FrameLoop.Reset();
        }

        [Fact]
        public void BackGoesToTheTopActiveScreenOnTheFrameTheKeyIsDown()
        {
            var root = new GameObject("Canvas", typeof(Canvas));
            root.AddComponent<BackDetector>();
            var sortedAbove = Screen(root, "Shop", 5);
            // Added after Shop but sorted lower, so the order of children alone would pick the
            // wrong screen.
            var laterChild = Screen(root, "Home", 0);
            // Has the highest sorting order but is inactive, so it must be skipped.
            var hidden = Screen(root, "Popup", 9);
            hidden.gameObject.SetActive(false);

            // One frame runs before the key press, so the press lands on a later frame.
            FrameLoop.RunFrame();
            Input.PressKey(KeyCode.Escape);
            FrameLoop.RunFrames(2);

            // Only the active screen with the highest sorting order gets OnBack, and only once
            // over the two frames.
            Assert.Equal(1, sortedAbove.Backs);
            Assert.Equal(0, laterChild.Backs);
            Assert.Equal(0, hidden.Backs);
        }

        /// <summary>
        /// Each screen is a child canvas with its own sorting order and a counter that implements
        /// BackAble.
        /// </summary>
        private static BackCounter Screen(GameObject root, string name, int sortingOrder)
        {
            var screen = new GameObject(name, typeof(Canvas));
            screen.GetComponent<Canvas>().sortingOrder = sortingOrder;
            screen.transform.SetParent(root.transform);
            return screen.AddComponent<BackCounter>();
        }

        public class BackCounter : MonoBehaviour, BackAble
        {
            public int Backs;

            public void OnBack()
            {
                Backs++;
            }
        }
    }
}
