/*
 * Slides a feedback panel vertically into view and back out, reporting completion through
 * observables. Show parents the given widgets under the content transform and activates the
 * object. It then offsets the panel by its own height and tweens it down to y 0. It emits one Unit
 * after a fixed hold time. Hide tweens the panel back up to that offset.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Feedback.Presentation;
using Garvotor.Utilities;
using Garvotor.Utilities.Rx;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Feedback.UnityDelivery
{
    public class UnityFeedbackContainer : MonoBehaviour, FeedbackContainer
    {
        [SerializeField]
        RectTransform content;
        [SerializeField]
        RectTransform feedback;
        [SerializeField]
        float showAnimationTime = 1f;
        [SerializeField]
        float showingPositionTime = 1f;
        [SerializeField]
        float hideAnimationTime = 1f;
        [SerializeField]
        float dismissAnimationTime = 0.2f;


        void Awake()
        {
            // Starts inactive so nothing is visible until Show activates it.
            gameObject.SetActive(false);
        }

        public IObservable<Unit> Show(List<FeedbackWidget> feedbackWidgets)
        {
            feedbackWidgets.ForEach(AddToContent);
            gameObject.SetActive(true);
            // Places the panel at the tween's start value before any tween frame; for example, a
            // height of 80 puts it at y 80, and the enter tween then moves it to 0.
            SetYPosition(feedback.rect.height);

            // Last waits for the final tween value, then the timer keeps the panel in place for
            // showingPositionTime seconds before the single Unit is emitted.
            return PlayEnterAnimation()
                .Last()
                .SelectMany(Observable.Timer(TimeSpan.FromSeconds(showingPositionTime)))
                .AsUnitObservable();
        }

        public IObservable<Unit> Hide()
        {
            var height = feedback.rect.height;

            // Mirrors the enter tween, moving y from 0 back to the panel height; the object is
            // left active afterwards.
            return RxTween.Make(0f, height, hideAnimationTime, Easings.SineOut)
                .Do(SetYPosition)
                .Last()
                .AsUnitObservable();
        }


        IObservable<float> PlayEnterAnimation()
        {
            var height = feedback.rect.height;

            return RxTween.Make(height, 0f, showAnimationTime, Easings.SineIn)
                .Do(SetYPosition);
        }

        void SetYPosition(float positionY)
        {
            feedback.localPosition = new Vector2(0f, positionY);
        }

        void AddToContent(FeedbackWidget feedbackWidget)
        {
            feedbackWidget.SetParent(content);
        }
    }
}
