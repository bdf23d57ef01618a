/*
 * Extends Unity's ScrollRect with direct jumps and a timed glide to the bottom. At most one glide
 * runs, held in autoScrolling. Starting a new glide or calling StopMovementAndResetStates cancels
 * the running one first. ElasticAction fires from LateUpdate on every frame the normalized
 * position stays above 1, so one pull can raise it many times.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Utils
{
    /// <summary>
    /// The chat's scroll: it jumps or glides to a height or to the bottom, and tells when the list
    /// is pulled past its top (ElasticAction), where older messages are asked for.
    /// </summary>
    public class RecyclerChatScrollRect : ScrollRect
    {
        public event Action ElasticAction = delegate { };

        private Coroutine autoScrolling;

        public void GoTo(float height)
        {
            // Sets the content's y directly in content units, not as a normalized position.
            content.anchoredPosition = new Vector2(content.anchoredPosition.x, height);
        }

        public void GoToBottom()
        {
            verticalNormalizedPosition = 0f;
        }

        public void AutoScrollingToBottom(float time)
        {
            StopAutoScrolling();
            autoScrolling = StartCoroutine(GlideToBottom(time));
        }

        public void StopMovementAndResetStates()
        {
            StopMovement();
            StopAutoScrolling();
        }

        private void LateUpdate()
        {
            if (verticalNormalizedPosition > 1f)
            {
                ElasticAction();
            }
        }

        private IEnumerator GlideToBottom(float time)
        {
            var start = verticalNormalizedPosition;
            // Linear glide: with time 0.5 and start 0.8, at elapsed 0.25 the position is 0.4. A
            // time of 0 or less skips the loop.
            for (var elapsed = 0f; elapsed < time; elapsed += Time.deltaTime)
            {
                verticalNormalizedPosition = Mathf.Lerp(start, 0f, elapsed / time);
                yield return null;
            }
            // The loop ends short of 0, so the bottom is set exactly, then the handle is cleared.
            GoToBottom();
            autoScrolling = null;
        }

        private void StopAutoScrolling()
        {
            if (autoScrolling != null)
            {
                StopCoroutine(autoScrolling);
                autoScrolling = null;
            }
        }
    }
}
