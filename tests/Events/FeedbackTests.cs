/*
 * Checks that FeedbackModule loads its container prefab by name through the loader callback. It
 * also checks that showing a quests presenter activates the notice and parents it under the
 * container's "content" child.
 */
using System.Collections.Generic;
using Assets.Garvotor.Sylania.Feedback;
using Garvotor.Sylania.Feedback.Presentation;
using Garvotor.Sylania.Feedback.UnityDelivery;
using Garvotor.Sylania.Quests.Presentation.Feedback;
using Garvotor.Sylania.Quests.UnityDelivery.Feedback;
using UnityEngine;
using Xunit;

namespace Tests.Events
{
    public class FeedbackTests
    {
        [Fact]
        public void TheQuestsNoticeIsShownInTheFeedbackContainerItsModuleLoads()
        {
            UnityFeedbackContainer container = null;
            // The callback instantiates "Prefabs/" plus the requested name and captures the copy,
            // so the test can inspect it.
            var module = new FeedbackModule(name =>
                container = Object.Instantiate(Resources.Load<UnityFeedbackContainer>("Prefabs/" + name)));
            var notice = new GameObject("QuestsFeedbackWidget").AddComponent<QuestsFeedbackWidget>();
            // The notice starts inactive, so the later assertion shows that showing feedback
            // activates it.
            notice.gameObject.SetActive(false);

            module.ShowFeedback(new List<FeedbackPresenter> { new QuestsFeedbackPresenter(notice) });

            // The "(Clone)" suffix is stripped, leaving the name the module asked for.
            Assert.Equal("FeedbackContainer", container.name.Replace("(Clone)", string.Empty));
            Assert.True(container.gameObject.activeSelf);
            Assert.True(notice.gameObject.activeSelf);
            Assert.Equal("content", notice.transform.parent.name);
        }
    }
}
