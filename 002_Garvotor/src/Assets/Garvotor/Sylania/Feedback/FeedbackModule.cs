/*
 * Resolves a feedback container by prefab name through the caller's loader and keeps one presenter
 * over it. ShowFeedback then forwards each list of feedback presenters to that presenter.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Feedback.Presentation;
using Garvotor.Sylania.Feedback.UnityDelivery;
using UnityEngine;

namespace Assets.Garvotor.Sylania.Feedback
{
    public class FeedbackModule
    {
        private readonly FeedbackContainerPresenter presenter;

        public FeedbackModule(Func<string, UnityFeedbackContainer> loadFeedbackContainerByName) {
            var v = FeedbackPrefabsProvider.ProvideQuestsPrefabsMapping();
            var prefabName = v[typeof(UnityFeedbackContainer)];
            Debug.Log("debuglog: " + prefabName);
            // The loader is called once, here, and its result is held only inside the presenter
            // built on the next line.
            var feedbackContainer = loadFeedbackContainerByName(prefabName);
            presenter = FeedbackPresenterProvider.ProvideFeedbackContainerPresenter(feedbackContainer);
        }
        
        /// <summary>
        /// Hands the list straight to the presenter built in the constructor, so it works only on a
        /// fully constructed module.
        /// </summary>
        public void ShowFeedback(List<FeedbackPresenter> feedbackPresenters) {
            presenter.Present(feedbackPresenters);
        }
    }
}
